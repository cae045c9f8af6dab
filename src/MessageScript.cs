/*
 * Shows a panel of TextMesh lines that are typed out letter by letter and slowly fade, and runs
 * scripted dialogs whose lines come from translation keys. addMessage queues text with an optional
 * speaker header, and each fixed step messageUpdate moves queued lines into the bottom line
 * through addMessageLine and addLetter while dimMessages lowers alpha. setDialog starts a dialog
 * and keeps the previous one, which resumes when the new one runs out of keys. Each dialog line
 * can play a voice clip chosen by language, and a paused GameState halts everything.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public partial class MessageScript : MonoBehaviour
{
	public GameObject messages;

	public GameObject[] messageLines;

	public int messageSpeed = 4;

	public int dimSpeed = 6;

	public bool repeatMessage;

	public Color textColor = new Color(1, 1, 1, 1f);

	public bool dimOut;

	/// <summary>
	/// Holds queued text that is not yet on screen, with lines separated by newline.
	/// </summary>
	private string currentNewMessage = string.Empty;

	/// <summary>
	/// Holds the rest of the line currently being typed into the last messageLines entry.
	/// </summary>
	private string currentnewLine = string.Empty;

	private string lastNewMessage;

	private UILayout uilayout;

	private GameState gameState;

	private translateScript ts;

	private AudioSource messageSoundPlayer;

	public string[] speakerName;

	public Texture2D[] speakerPicture;

	public AudioClip[] soundMessages;

	public AudioClip[] soundMessagesEn;

	public GameObject headLine;

	private string currentDialog = string.Empty;

	/// <summary>
	/// Only one level of dialog is saved, so a second setDialog before the first resumes overwrites
	/// it.
	/// </summary>
	private string oldDialog = string.Empty;

	/// <summary>
	/// Starts at -1 after setDialog, so the first key looked up uses index 0.
	/// </summary>
	private int currentDialogIndex;

	private int oldDialogIndex;

	private float currentDialogTimer;

	private float oldDialogTimer;

	/// <summary>
	/// This is added to the dialog index to pick the voice clip.
	/// </summary>
	private int currentDialogIndexSoundOffset;

	private int oldDialogIndexSoundOffset;

	private int dimCount;

	private int letterWaitCount;

	public virtual bool dialogDone()
	{
		// clearMessages also makes this true.
		return currentDialog.Equals(string.Empty);
	}

	public virtual void Awake()
	{
		uilayout = (UILayout)Camera.mainCamera.GetComponent(typeof(UILayout));
		gameState = (GameState)Camera.mainCamera.GetComponent(typeof(GameState));
		ts = (translateScript)Camera.mainCamera.GetComponent(typeof(translateScript));
		messageSoundPlayer = (AudioSource)GetComponent(typeof(AudioSource));
	}

	public virtual void setDialog(string dialog, float waitTime, int dialogIndexSoundOffset)
	{
		oldDialog = currentDialog;
		oldDialogIndex = currentDialogIndex;
		oldDialogTimer = currentDialogTimer;
		oldDialogIndexSoundOffset = currentDialogIndexSoundOffset;
		currentDialog = dialog;
		currentDialogIndex = -1;
		currentDialogTimer = waitTime;
		currentDialogIndexSoundOffset = dialogIndexSoundOffset;
	}

	public virtual void addMessage(string newMessage)
	{
		if (currentNewMessage.Length > 0)
		{
			currentNewMessage = currentNewMessage + "\n";
		}
		// A leading colon marks a header of the form ":speaker" or ":speaker,seconds" that must
		// end with a newline. For example, ":Pilot,5\nHello" gives speaker Pilot, a wait of 5 and
		// the message Hello.
		if (newMessage.StartsWith(":"))
		{
			int lineEnd = newMessage.IndexOf("\n");
			string speaker = newMessage.Substring(1, lineEnd - 1);
			int comma = speaker.IndexOf(",");
			float waitTime = 30f;
			if (comma > 0)
			{
				waitTime = UnityBuiltins.parseFloat(speaker.Substring(comma + 1));
				speaker = speaker.Substring(0, comma);
			}
			newMessage = newMessage.Substring(lineEnd + 1);
			// This lengthens the running dialog's timer, so the next dialog line waits waitTime
			// seconds.
			if (currentDialog != string.Empty)
			{
				currentDialogTimer = waitTime;
			}
			if (uilayout)
			{
				int i;
				for (i = 0; i < speakerName.Length; i++)
				{
					if (speaker.Equals(speakerName[i]))
					{
						// A wait of 0 goes to setCommander, and any other wait goes to
						// setTempCommander with that time.
						if (waitTime == 0f)
						{
							uilayout.setCommander(speakerPicture[i]);
						}
						else
						{
							uilayout.setTempCommander(speakerPicture[i], waitTime);
						}
						break;
					}
				}
			}
		}
		// While a dialog runs and a headLine exists, the text goes to the headline instead of the
		// scroll queue.
		if (headLine && currentDialog != string.Empty)
		{
			TextMesh textMesh = (TextMesh)headLine.GetComponent(typeof(TextMesh));
			textMesh.text = newMessage;
		}
		else
		{
			currentNewMessage = currentNewMessage + newMessage;
			lastNewMessage = newMessage;
		}
	}

	public virtual void messageUpdate()
	{
		if (!messages.active)
		{
			return;
		}
		dimMessages();
		// A line that is still being typed blocks the queue until all its letters are shown.
		if (currentnewLine.Length > 0)
		{
			addLetter();
			return;
		}
		int lineEnd = currentNewMessage.IndexOf("\n");
		if (lineEnd >= 0)
		{
			currentnewLine = currentNewMessage.Substring(0, lineEnd);
			currentNewMessage = currentNewMessage.Substring(lineEnd + 1);
			addMessageLine();
		}
		else
		{
			if (currentNewMessage.Length > 0)
			{
				currentnewLine = currentNewMessage;
				currentNewMessage = string.Empty;
				addMessageLine();
			}
			else if (repeatMessage)
			{
				currentNewMessage = currentNewMessage + lastNewMessage;
			}
			// While idle with dimOut off, the counter resets every step, so with dimSpeed above 1
			// the lines never fade.
			if (!dimOut)
			{
				dimCount = 0;
			}
			return;
		}
	}

	public virtual void addMessageLine()
	{
		Color color = default(Color);
		TextMesh textMesh = null;
		TextMesh nextTextMesh = null;
		int i;
		// Text and colour move up one line and the top line drops out. After the loop, i is the
		// last index, which gets textColor and empty text for addLetter.
		for (i = 0; i < messageLines.Length - 1; i++)
		{
			textMesh = (TextMesh)messageLines[i].GetComponent(typeof(TextMesh));
			nextTextMesh = (TextMesh)messageLines[i + 1].GetComponent(typeof(TextMesh));
			textMesh.text = nextTextMesh.text;
			color = messageLines[i + 1].renderer.material.GetColor("_Color");
			messageLines[i].renderer.material.SetColor("_Color", color);
		}
		color = textColor;
		messageLines[i].renderer.material.SetColor("_Color", color);
		textMesh = (TextMesh)messageLines[i].GetComponent(typeof(TextMesh));
		textMesh.text = string.Empty;
	}

	/// <summary>
	/// Moves the next letter of the pending line into the last message line, one letter every
	/// messageSpeed calls.
	/// </summary>
	public virtual void addLetter()
	{
		letterWaitCount++;
		if (letterWaitCount < messageSpeed)
		{
			return;
		}
		letterWaitCount = 0;
		TextMesh textMesh = (TextMesh)messageLines[messageLines.Length - 1].GetComponent(typeof(TextMesh));
		// This is only reached when messageUpdate has found currentnewLine non-empty.
		textMesh.text = textMesh.text + currentnewLine.Substring(0, 1);
		currentnewLine = currentnewLine.Substring(1);
	}

	public virtual void dimMessages()
	{
		if (!messages.active)
		{
			return;
		}
		dimCount++;
		// A negative dimSpeed turns fading off.
		if (dimSpeed < 0)
		{
			return;
		}
		if (dimCount < dimSpeed)
		{
			return;
		}
		dimCount = 0;
		Color color = default(Color);
		for (int i = 0; i < messageLines.Length; i++)
		{
			color = messageLines[i].renderer.material.GetColor("_Color");
			if (color.a > 0f)
			{
				// At 0.01 per pass, a line fades from 1 to 0 in about 100 passes, or about 600
				// steps at dimSpeed 6.
				color.a -= 0.01f;
				messageLines[i].renderer.material.SetColor("_Color", color);
			}
		}
	}

	public virtual void clearMessages()
	{
		TextMesh textMesh = null;
		for (int i = 0; i < messageLines.Length; i++)
		{
			textMesh = (TextMesh)messageLines[i].GetComponent(typeof(TextMesh));
			textMesh.text = string.Empty;
		}
		currentNewMessage = string.Empty;
		currentnewLine = string.Empty;
		lastNewMessage = string.Empty;
		currentDialog = string.Empty;
	}

	public virtual void FixedUpdate()
	{
		if (!(gameState && gameState.gamePaused))
		{
			messageUpdate();
			if (currentDialog != string.Empty)
			{
				currentDialogTimer -= Time.deltaTime;
				if (!(currentDialogTimer > 0f))
				{
					currentDialogIndex++;
					// The key is the prefix, then gameState.level, then the index; prefix "#d" at
					// level 2, index 3 gives "#d23".
					string dialogKey = currentDialog + gameState.level + currentDialogIndex;
					string dialogText = ts.translate(dialogKey);
					// A translation equal to the key without its leading "#" is treated as
					// missing, which ends or resumes the dialog.
					if (dialogKey.Equals("#" + dialogText))
					{
						Debug.Log("no more dialog messages:" + dialogKey);
						if (oldDialog != string.Empty)
						{
							currentDialog = oldDialog;
							currentDialogIndex = oldDialogIndex;
							currentDialogTimer = oldDialogTimer;
							currentDialogIndexSoundOffset = oldDialogIndexSoundOffset;
							oldDialog = string.Empty;
						}
						else
						{
							currentDialog = string.Empty;
						}
					}
					else
					{
						addMessage(dialogText);
						// Language 1 uses soundMessages and any other language uses
						// soundMessagesEn. A clip plays only when nothing is already playing, at
						// soundVolume plus 0.2.
						if (ts.getCurrentLanguage() == 1)
						{
							if (!messageSoundPlayer.isPlaying && soundMessages.Length > currentDialogIndex + currentDialogIndexSoundOffset && soundMessages[currentDialogIndex + currentDialogIndexSoundOffset])
							{
								messageSoundPlayer.volume = PlayerPrefs.GetFloat("soundVolume", 0.8f) + 0.2f;
								messageSoundPlayer.clip = soundMessages[currentDialogIndex + currentDialogIndexSoundOffset];
								messageSoundPlayer.Play();
							}
						}
						else if (!messageSoundPlayer.isPlaying && soundMessagesEn.Length > currentDialogIndex + currentDialogIndexSoundOffset && soundMessagesEn[currentDialogIndex + currentDialogIndexSoundOffset])
						{
							messageSoundPlayer.volume = PlayerPrefs.GetFloat("soundVolume", 0.8f) + 0.2f;
							messageSoundPlayer.clip = soundMessagesEn[currentDialogIndex + currentDialogIndexSoundOffset];
							messageSoundPlayer.Play();
						}
					}
				}
			}
		}
	}
}
