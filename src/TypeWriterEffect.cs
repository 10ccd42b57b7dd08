/*
 * Reveals a string one character at a time into a UI Text, waiting delay seconds between
 * characters, and enables an attached AudioSource only while typing. When typing ends on an object
 * that also has DialogueHandling, it shows and animates that dialogue's Next button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TypeWriterEffect : MonoBehaviour
{
    public float delay = 0.1f;
	// old string
	string currentText = string.Empty;
	public string fullText;
    public Text Text;
    IEnumerator coroutine;

    public void ShowText(string text,Text TextObj)
    {
        Text = TextObj;
        coroutine = ShowTextFunc();
        // Stopping first cancels any line still typing, so a new call replaces it instead of
        // interleaving with it. Building the iterator before this line does not start it.
        StopAllCoroutines();
        fullText = string.Empty;
        currentText = string.Empty;
        // fullText value changed
        fullText = text;
        if (GetComponent<AudioSource>())
        {
            GetComponent<AudioSource>().enabled = true;
        }
        StartCoroutine(coroutine);
    }

	IEnumerator ShowTextFunc()
	{
		int i = 0;
		for (; i < fullText.Length; i++)
		{
			currentText = fullText.Substring(0, i + 1);
			Text.text = currentText;
			yield return new WaitForSeconds(delay);
		}
		if(i >= fullText.Length)
        {
            if (GetComponent<DialogueHandling>())
            {
               GetComponent<DialogueHandling>().NextButtonObj.gameObject.SetActive(true);
               GetComponent<DialogueHandling>().NextButtonObj.GetComponent<Animation>().Play("NextOn");
            }
            if (GetComponent<AudioSource>())
            {
                GetComponent<AudioSource>().enabled = false;
            }
        }
	}
}
