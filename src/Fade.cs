/*
 * Shows and hides scene objects and fades this object's material when keys are pressed. F1 and F2
 * reveal the two end objects. Space fades alpha to 1 over six seconds. F5 hides both end objects
 * and fades back to 0 over two seconds. F9 to F12 step through LOGO, START1, START2, START3 and
 * then nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fade : MonoBehaviour {

    public GameObject END1;
	public GameObject END2;
	public GameObject LOGO;
    public GameObject START1;
    public GameObject START2;
    public GameObject START3;


	void Update () {

        if (Input.GetKeyUp(KeyCode.F1))
        {
			END1.SetActive (true);
        }
			
		if (Input.GetKeyUp (KeyCode.F2)) {

			END2.SetActive (true);
		}

        if (Input.GetKeyUp(KeyCode.Space))
		{ 
			
			StartCoroutine(FadeTo(1.0f, 6.0f));
        }
			

        if (Input.GetKeyUp(KeyCode.F5))
        {
			END1.SetActive (false);
			END2.SetActive (false);
            StartCoroutine(FadeTo(0.0f, 2.0f));
        }

        if (Input.GetKeyUp (KeyCode.F9)) {
			LOGO.SetActive (false);
            START1.SetActive(true);
		}

        if (Input.GetKeyUp(KeyCode.F10)) {
            START1.SetActive(false);
            START2.SetActive(true);
        }

        if (Input.GetKeyUp(KeyCode.F11))
        {
            START2.SetActive(false);
            START3.SetActive(true);
        }

        if (Input.GetKeyUp(KeyCode.F12))
        {
            START3.SetActive(false);
        }
	}
	/// <summary>
	/// Lerps alpha from its current value toward aValue. t grows by deltaTime / aTime each frame,
	/// so at 60 fps with aTime 6 the loop runs about 360 frames.
	/// </summary>
	IEnumerator FadeTo (float aValue, float aTime)
	{
		float alpha = transform.GetComponent<Renderer>().material.color.a;
		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
		{
			Color newColor = new Color(1, 1, 1, Mathf.Lerp(alpha, aValue, t));
			transform.GetComponent<Renderer>().material.color = newColor;
			yield return null;
		}
	}
		
}
