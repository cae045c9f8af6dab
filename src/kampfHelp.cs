/*
 * Draws a paged help screen with IMGUI: a title, an optional intro paragraph, then icon-and-text
 * rows that fill the screen height. Texts come from translateScript keys built from the page
 * number, and icons come from scene objects tagged "HelpTexture". Arrow buttons wrap the page
 * between 1 and maxPage. The menu button loads the scene named by the "helpfrom" preference.
 * Nothing is drawn while the main menu reports itself active.
 */
using UnityEngine;
using System;

[Serializable]
public class kampfHelp : MonoBehaviour {
  private translateScript ts;
  private MainMenuScript mainMenu;
  public Texture menuButton;
  public Texture nextButton;
  public Texture prevButton;
  public Texture background;
  private FontManagerScript fs;
  private int page;
  private int maxPage;
  public GUISkin menuSkin;
  private  bool levelLoading;
  private  bool nottouched;
  public kampfHelp () {
    page= 1;
    maxPage= 10;
    nottouched= true;
}
  public virtual void Awake () {
    // The main camera must carry MainMenuScript and FontManagerScript, and this object must carry
    // translateScript, because OnGUI uses all three unchecked.
    mainMenu= (MainMenuScript)Camera.mainCamera.GetComponent(typeof(MainMenuScript));
    ts= (translateScript)gameObject.GetComponent(typeof(translateScript));
    // Time scale carries over between scenes, so it is set back to normal speed here.
    Time.timeScale = 1;
    fs= (FontManagerScript)Camera.mainCamera.GetComponent(typeof(FontManagerScript));
}
  /// <summary>
  /// Finds the HelpTexture-tagged object named "h" plus index, so index 4 gives "h4". It falls back
  /// to the first tagged object, or returns null when none exist.
  /// </summary>
  public virtual Texture getTexture (int index) {
    GUITexture tex= null;
    GameObject[] gos= GameObject.FindGameObjectsWithTag("HelpTexture");
    for (int i = 0; i < gos.Length; i++)
    {
      GameObject go= gos[i];
      if (go.name.Equals("h" + index.ToString()))
      {
        tex= (GUITexture)go.GetComponent(typeof(GUITexture));
        return tex.texture;
      }
    }
    if (gos.Length > 0)
    {
      tex= (GUITexture)gos[0].GetComponent(typeof(GUITexture));
      return tex.texture;
    } else return null;
}
  public virtual void OnGUI () {
    if (mainMenu.mainMenuActive()) return;
    GUI.skin= menuSkin;
    // A uniform scale fits a 1024×768 layout: 1280×720 gives min(1.25, 0.9375) = 0.9375.
    float scale= Screen.width / 1024f;
    float h= Screen.height / 768f;
    if (h < scale) scale= h;
    // Once the menu button is pressed, later frames show only a loading label.
    if (levelLoading)
    {
      GUI.Label(new Rect(Screen.width - 200, Screen.height - 30, 200, 30), ts.translate("#loading"));
      return;
    }
    float menubuttonheight= menuButton.height * scale;
    float nextbuttonwidth= nextButton.width * scale;
    float menuBarDistance= 25 * scale;
    // Counts the rows of button height plus gap that fit on screen; rows from offset up to lines-1
    // are drawn.
    int lines= (int)(Screen.height / (menubuttonheight + menuBarDistance));
    float iconSize= 70 * scale;
    if (iconSize > menubuttonheight) iconSize= menubuttonheight;
    // Row text gets the width left after the gap, both arrow-button widths and the icon.
    float labelwidth= ((float)Screen.width - menuBarDistance - ((nextbuttonwidth * 2) + iconSize));
    GUI.skin.label.font= fs.getFontsLabelBig();
    GUI.skin.label.alignment= TextAnchor.UpperCenter;
    // With no button background, the buttons below become invisible click areas under the textures
    // drawn after them.
    GUI.skin.button.normal.background= null;
    string txt = ts.translate("#helppage" + page + ".t");
    int offset= 1;
    // The title backdrop is centred on the top edge, so half of it lies above the screen.
    GUI.DrawTexture(new Rect(nextbuttonwidth - menuBarDistance, (-1 * (menubuttonheight + ((menuBarDistance / 3) * 2))) / 2, iconSize + (2 * menuBarDistance + labelwidth), menubuttonheight + ((menuBarDistance / 3) * 2)), background, ScaleMode.StretchToFill, true, 0);
    GUI.Label(new Rect(0, 0, Screen.width, menubuttonheight), txt);
    GUI.skin.label.font= fs.getFontsLabelSmall();
    // Pages 7 and 8 have no intro; every other page shows text ".0" under the title and starts its
    // rows at index 2.
    if (((page >= 7) && (page <= 8)) == false)
    {
      offset= 2;
      GUI.skin.label.alignment= TextAnchor.UpperLeft;
      GUI.DrawTexture(new Rect(nextbuttonwidth - menuBarDistance, menubuttonheight - (2 * menuBarDistance), iconSize + (2 * menuBarDistance + labelwidth), menubuttonheight + (menuBarDistance * 2.5f)), background, ScaleMode.StretchToFill, true, 0);
      GUI.Label(new Rect(nextbuttonwidth, menubuttonheight - menuBarDistance, labelwidth + iconSize + menuBarDistance, menubuttonheight + (2 * menuBarDistance)), ts.translate("#helppage" + page + ".0"));
    }
    // Sets the first icon index: pages 1–6 take three icons each, so page 3 starts at 6, while
    // pages 7–10 use fixed starts.
    int picNo= (page - 1) * 3;
    if (page == 7) {picNo= 18;}
    if (page == 8) {picNo= 22;}
    if (page == 9) {picNo= 26;}
    if (page == 10) {picNo= 29;}
    GUI.skin.label.alignment= TextAnchor.MiddleLeft;
    // Row i sits at i×rowHeight+(i−1)×gap and shows text ".(i−1)" next to icon picNo, which
    // advances by one per row.
    for (int  i = offset;i < lines;i++)
    {
      GUI.DrawTexture(new Rect(nextbuttonwidth - menuBarDistance, (i * menubuttonheight) + ((i - 1) * menuBarDistance) - (menuBarDistance / 3), iconSize + (2 * menuBarDistance + labelwidth), menubuttonheight + ((menuBarDistance / 3) * 2)), background, ScaleMode.StretchToFill, true, 0);
      GUI.DrawTexture(new Rect(nextbuttonwidth, (i * menubuttonheight) + ((i - 1) * menuBarDistance) + ((menubuttonheight - iconSize) / 2), iconSize, iconSize), getTexture(picNo), ScaleMode.ScaleToFit, true, 0);
      GUI.Label(new Rect(nextbuttonwidth + menuBarDistance + iconSize, (i * menubuttonheight) + ((i - 1) * menuBarDistance), labelwidth, menubuttonheight), ts.translate("#helppage" + page + "." + (i - 1)));
      picNo++;}
    if (GUI.Button(new Rect(Screen.width - (menuButton.width * scale), 0, menuButton.width * scale, menuButton.height * scale), string.Empty))
    {
      mainMenu.playClick();
      PlayerPrefs.SetInt("continueGame", 1);
      Application.LoadLevel(PlayerPrefs.GetString("helpfrom", "kampfMenu"));
      levelLoading= true;
    }
    GUI.DrawTexture(new Rect(Screen.width - (menuButton.width * scale), 0, menuButton.width * scale, menuButton.height * scale), menuButton, ScaleMode.StretchToFill, true, 0);
    // The next and previous buttons sit in the bottom corners, pushed 20% of their width off
    // screen. Next wraps from 10 to 1, and previous from 1 to 10.
    if (GUI.Button(new Rect(Screen.width - ((nextButton.width * scale) * 0.8f), Screen.height - nextButton.height * scale, nextButton.width * scale, nextButton.height * scale), string.Empty))
    {
      mainMenu.playClick();
      page++;
      if (page > maxPage) page= 1;
    }
    GUI.DrawTexture(new Rect(Screen.width - ((nextButton.width * scale) * 0.8f), Screen.height - nextButton.height * scale, nextButton.width * scale, nextButton.height * scale), nextButton, ScaleMode.StretchToFill, true, 0);
    if (GUI.Button(new Rect(0 - ((prevButton.width * scale) * 0.2f), (float)(Screen.height - (prevButton.height * scale)), prevButton.width * scale, prevButton.height * scale), string.Empty))
    {
      mainMenu.playClick();
      page--;
      if (page < 1) page= maxPage;
    }
    GUI.DrawTexture(new Rect(0 - ((prevButton.width * scale) * 0.2f), (float)(Screen.height - (prevButton.height * scale)), prevButton.width * scale, prevButton.height * scale), prevButton, ScaleMode.StretchToFill, true, 0);
}
}
