/*
 * Shows a start image, then loads the "kampfMenu" scene after maxWait seconds while validKey is
 * true. While validKey is false, OnGUI draws a registration form for an e-mail address and a
 * licence key instead. It checks both entries locally, then sends them with a network hardware
 * address in a web request. A reply containing "ok" switches the form to a confirmation panel.
 * That panel's button stores the key in PlayerPrefs and sets validKey, so Update's timer runs on
 * to the scene load.
 */
using UnityEngine;
using System;

[Serializable]
public class startscreenScript : MonoBehaviour {
  public GUITexture starttexture;
  private translateScript ts;
  private CryptScript cs;
  private bool validKey;
  private  float displayTime;
  private  bool loading;
  private  float maxWait;
  public Texture emptyButton;
  private  string email;
  private  string licencekey;
  public GUISkin menuSkin;
  public Texture backgroundImage;
  private  string errorString;
  private WWW www;
  private  bool wwwReturnChecked;
  public startscreenScript () {
    validKey= true;
    maxWait= 5;
    email= string.Empty;
    licencekey= string.Empty;
    errorString= string.Empty;
}
  public virtual void Start () {
    // Stretches the start texture's pixel inset to cover the whole screen.
    Rect inset= starttexture.pixelInset;
    inset.width= Screen.width;
    inset.height= Screen.height;
    starttexture.pixelInset= inset;
    // Both helpers must be components of the main camera, because OnGUI calls them without null
    // checks.
    ts= (translateScript)Camera.mainCamera.GetComponent(typeof(translateScript));
    cs= (CryptScript)Camera.mainCamera.GetComponent(typeof(CryptScript));
}
  /// <summary>
  /// Returns the first non-empty physical address among the network interfaces as a hex string
  /// without separators, or a fixed fallback string when none is found.
  /// </summary>
  public virtual string GetMacAddress () {System.Net.NetworkInformation.NetworkInterface[] nis= System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();for (int  i = 0;i < (nis).Length; i++){System.Net.NetworkInformation.NetworkInterface ni= (System.Net.NetworkInformation.NetworkInterface)nis[i];System.Net.NetworkInformation.PhysicalAddress address= ni.GetPhysicalAddress();if (address.ToString() != string.Empty) return address.ToString();}return "000000000000";
}
  public virtual void Update () {
    if (validKey)
    {
      displayTime+= Time.deltaTime;
      // The loading flag stops LoadLevel from being called again on later frames while the scene
      // loads.
      if ((displayTime > maxWait) && (loading == false))
      {
        loading= true;
        Application.LoadLevel("kampfMenu");
      }
    }
  }
  public virtual bool verifyEMail () {return ((email.IndexOf("@") >= 0) && (email.IndexOf(".") >= 0)) && (email.IndexOf(".") < ((email).Length - 1));
}
  public virtual void OnGUI () {
    // While loading, or once the key is accepted, only a loading label is drawn and the form is
    // hidden.
    if (loading || validKey) {GUI.Label(new Rect((float)(Screen.width - 240), (float)(Screen.height - 60), (float)240, (float)60), ts.translate("#loading"));return;}
    float scale= Screen.width / 1024f;
    float h= Screen.height / 768f;
    if (h < scale) scale= h;
    float menuBarDistance= 10 * scale;
    float emptyButtonWidth= (emptyButton.width * scale) * 0.8f;
    float emptyButtonHeight= (emptyButton.height * scale) * 0.8f;
    // The default layout holds four rows: heading, e-mail, key and the register button.
    int nbuttons= 4;
    float menuheight= (nbuttons * emptyButtonHeight) + ((nbuttons + 1) * menuBarDistance);
    float menuwidth= emptyButtonWidth + (2 * menuBarDistance);
    float menuleft= (Screen.width - menuwidth) / 2;
    float menutop= (Screen.height - menuheight) / 2;
    GUI.skin= menuSkin;
    GUI.skin.button.normal.background= (Texture2D)emptyButton;
    GUI.skin.label.alignment= TextAnchor.MiddleCenter;
    if (wwwReturnChecked)
    {
      // The confirmation panel uses a two-row layout: the message and the continue button.
      nbuttons= 2;
      menuheight= (nbuttons * emptyButtonHeight) + ((nbuttons + 1) * menuBarDistance);
      menuwidth= emptyButtonWidth + (2 * menuBarDistance);
      menuleft= (Screen.width - menuwidth) / 2;
      menutop= (Screen.height - menuheight) / 2;
      GUI.DrawTexture(new Rect(menuleft, menutop, menuwidth, menuheight), backgroundImage, ScaleMode.StretchToFill, true, 0);
      GUI.Label(new Rect(menuleft, menutop + menuBarDistance, menuwidth, emptyButtonHeight), ts.translate("#erfolgreich"));
      if (GUI.Button(new Rect(menuleft + ((menuwidth - (emptyButtonWidth / 2)) / 2) + (0 * menuBarDistance), (menutop + menuBarDistance) + (1 * emptyButtonHeight), emptyButtonWidth / 2, emptyButtonHeight / 2), ts.translate("#weiter")))
      {
        validKey= true;
        PlayerPrefs.SetString("licencekey", licencekey);
      }
    } else
    {
      GUI.DrawTexture(new Rect(menuleft, menutop, menuwidth, menuheight), backgroundImage, ScaleMode.StretchToFill, true, 0);
      GUI.Label(new Rect(menuleft, menutop + menuBarDistance, menuwidth, emptyButtonHeight), ts.translate("#einmaligeregistrierung"));
      GUI.skin.label.alignment= TextAnchor.UpperLeft;
      GUI.skin.textField.alignment= TextAnchor.UpperLeft;
      GUI.Label(new Rect(menuleft + (3 * menuBarDistance), menutop + menuBarDistance + emptyButtonHeight, emptyButtonWidth / 2, emptyButtonHeight), ts.translate("#email"));
      GUI.SetNextControlName("TextField1");
      // Field text is red while the entry fails its check and white once it passes, updated every
      // frame.
      if (verifyEMail())
      {
        GUI.skin.textField.focused.textColor= new Color(1, 1, 1);
        GUI.skin.textField.normal.textColor= new Color(1, 1, 1);
      } else
      {
        GUI.skin.textField.focused.textColor= new Color(1, 0, 0);
        GUI.skin.textField.normal.textColor= new Color(1, 0, 0);
      }
      email= GUI.TextField(new Rect(menuleft + (4 * menuBarDistance) + (emptyButtonWidth / 4), menutop + menuBarDistance + emptyButtonHeight, emptyButtonWidth / 1.7f, emptyButtonHeight / 3), email, 50);
      // When no control has focus, keyboard focus goes to the e-mail field so typing starts there.
      if (GUI.GetNameOfFocusedControl().Equals(string.Empty)) GUI.FocusControl("TextField1");
      GUI.Label(new Rect(menuleft + (3 * menuBarDistance), menutop + menuBarDistance + (2 * emptyButtonHeight), emptyButtonWidth / 2, emptyButtonHeight), ts.translate("#lizenz"));
      GUI.SetNextControlName("TextField2");
      // A decryptKey result starting with "Error" marks the key as invalid, both here and when the
      // register button is pressed.
      if (!cs.decryptKey(licencekey).StartsWith("Error"))
      {
        GUI.skin.textField.focused.textColor= new Color(1, 1, 1);
        GUI.skin.textField.normal.textColor= new Color(1, 1, 1);
      } else
      {
        GUI.skin.textField.focused.textColor= new Color(1, 0, 0);
        GUI.skin.textField.normal.textColor= new Color(1, 0, 0);
      }
      licencekey= GUI.TextField(new Rect(menuleft + (4 * menuBarDistance) + (emptyButtonWidth / 4), menutop + menuBarDistance + (2 * emptyButtonHeight), emptyButtonWidth / 1.7f, emptyButtonHeight / 3), licencekey, 20);
      GUI.skin.label.alignment= TextAnchor.MiddleCenter;
      GUI.Label(new Rect(menuleft + (3 * menuBarDistance), menutop + menuBarDistance + (2 * emptyButtonHeight) + (emptyButtonHeight / 3), emptyButtonWidth - (3 * menuBarDistance), emptyButtonHeight), errorString);
      // While the request is pending, the register button is hidden and a registering message is
      // shown.
      if ((www != null) && www.isDone == false) errorString= ts.translate("#registering"); else
      {
        // A reply without "ok" shows an in-use or invalid message and leaves wwwReturnChecked
        // false, so it is checked again each frame. A reply with "ok" switches to the confirmation
        // panel.
        if ((www != null) && www.isDone && (wwwReturnChecked == false))
        {
          Debug.Log("got:" + www.text);
          if (www.text.IndexOf("ok") < 0)
          {
            if (www.text.IndexOf("inuse") >= 0) errorString= ts.translate("#licenseinuse"); else errorString= ts.translate("#licenseinvalid");
          } else
          {
            errorString= string.Empty;
            wwwReturnChecked= true;
          }
        }
        if (GUI.Button(new Rect((menuleft + ((menuwidth - (emptyButtonWidth / 2)) / 2) + (3 * menuBarDistance)), (menutop + (3 * menuBarDistance)) + (3 * emptyButtonHeight), emptyButtonWidth / 2, emptyButtonHeight / 2), "Registrieren"))
        {
          // The e-mail is checked before the key, and a request goes out only when both pass. The
          // key, e-mail and hardware address are URL-escaped as query parameters.
          if (verifyEMail() == false) errorString= ts.translate("#emailinvalid"); else if (cs.decryptKey(licencekey).StartsWith("Error")) errorString= ts.translate("#licenseincorrect"); else www= new WWW("http://licensing.example/verify/prkut.php?key=" + WWW.EscapeURL(licencekey) + "&email=" + WWW.EscapeURL(email) + "&mac=" + WWW.EscapeURL(GetMacAddress()));
          Debug.Log("calling:\n" + "http://licensing.example/verify/prkut.php");
        }
      }
    }
}
}
