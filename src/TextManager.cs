/*
 * Shows a message by activating textObject and writing into its first child Text; null or empty
 * text changes nothing.
 */
using UnityEngine;

public class TextManager : MonoBehaviour
{
    [SerializeField]
    GameObject textObject;

    UnityEngine.UI.Text textMessage;

    // Use this for initialization
    private void Start()
    {
        textMessage = textObject.GetComponentInChildren<UnityEngine.UI.Text>();
    }

    public void ShowText(string text)
    {
        if (string.IsNullOrEmpty(text))
            return;
        textObject.SetActive(true);
        // Looked up again rather than read from textMessage, so this works even when called before
        // Start.
        textObject.GetComponentInChildren<UnityEngine.UI.Text>().text = text;
    }
}
