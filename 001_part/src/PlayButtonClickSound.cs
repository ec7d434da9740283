/*
 * Plays the "buttonclick" effect on every click of a Button found on this GameObject at Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayButtonClickSound : MonoBehaviour
{
	void Awake () 
	{
        Button btn = GetComponent<Button>();
		if(btn)
		{
			btn.onClick.AddListener(ClickBtn);
		}
	}

	void ClickBtn()
	{
		AudioManager.PlayAudioEffectA("buttonclick");
	}
}
