/*
 * Reveals a TextMeshPro text one character at a time by raising maxVisibleCharacters. Once typing
 * finishes or is skipped, it waits 1.5 seconds and calls menuController.IntroOutroOut.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TypeWriterEffect : MonoBehaviour
{
    public TextMeshProUGUI textMeshProText;
    public MenuController menuController;
    public Button skipButton;
    bool typing;

    void Start()
    {
        textMeshProText.maxVisibleCharacters = 0;
    }

    public void StartTyping()
    {
        StartCoroutine(Typing());
        // Setting the flag after StartCoroutine still works, because the coroutine pauses at its
        // first one-second wait before it checks typing.
        typing = true;
    }

    IEnumerator Typing()
	{
        // The character count is read once, before the wait, so the text must already have been
        // laid out when typing starts.
        int totalVisibleCharacters = textMeshProText.textInfo.characterCount;
        int counter = 0;
       
        yield return new WaitForSeconds(1f);

        while (typing)
		{
            // visibleCount runs 0, 1, up to the total; with 3 characters it shows 0, 1, 2 and 3,
            // then ends the loop.
            int visibleCount = counter % (totalVisibleCharacters + 1);
            textMeshProText.maxVisibleCharacters = visibleCount;
            
            if(visibleCount >= totalVisibleCharacters)
			{
                typing = false;
            }
            counter++;
            yield return new WaitForSeconds(Random.Range(0.02f, 0.07f));
        }
        yield return new WaitForSeconds(1.5f);
        menuController.IntroOutroOut();
    }

    public void SkipWriting()
	{        
        menuController.musicController.PlayClickSound();
        skipButton.interactable = false;
        textMeshProText.maxVisibleCharacters = textMeshProText.textInfo.characterCount;
        // Clearing the flag ends the loop at its next check, and the closing 1.5-second wait still
        // follows.
        typing = false;

    }

}
