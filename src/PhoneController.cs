/*
 * Toggles a first-person phone overlay with Escape. Start finds child objects by path, records the
 * phone's resting local position and a point one unit lower, then applies the starting state. Each
 * Escape press flips isPhoneActive and reapplies it. Update also pins a chat element to its parent
 * every frame.
 */
using UnityEngine;

public class PhoneController : MonoBehaviour
{
    private GameObject phoneObject;
    private GameObject canvasObject;
    private Vector3 startPosition;
    private Vector3 downPosition;
    /// <summary>
    /// Starts true, so the phone is raised and movement is locked as soon as Start runs.
    /// </summary>
    public bool isPhoneActive = true;
    private GameObject chatObject;

    // Use this for initialization
    void Start()
    {
        phoneObject = transform.Find("FirstPersonCharacter/SMARTPHONE_Unity").gameObject;
        canvasObject = transform.Find("FirstPersonCharacter/SMARTPHONE_Unity/Canvas").gameObject;

        chatObject = transform.Find("FirstPersonCharacter/SMARTPHONE_Unity/Canvas/Chat/ChatObject").gameObject;

        startPosition = phoneObject.transform.localPosition;
        downPosition = startPosition;
        downPosition.y -= 1;

        HandlePhone();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SwitchPhone();
            HandlePhone();
        }

        // Zero offsets stretch the chat rect to its parent's anchors; this is reapplied every
        // frame.
        chatObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        chatObject.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        chatObject.transform.localPosition = new Vector3(0, 0, 0);
    }

    void SwitchPhone()
    {
        isPhoneActive = !isPhoneActive;
    }

    void HandlePhone()
    {
        if (isPhoneActive)
        {
            phoneObject.transform.localPosition = startPosition;
            canvasObject.SetActive(true);
            // Movement is disabled while the phone is raised and re-enabled when it is lowered.
            GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().enabled = false;
        }
        else
        {
            phoneObject.transform.localPosition = downPosition;
            canvasObject.SetActive(false);
            GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().enabled = true;
        }
    }

}
