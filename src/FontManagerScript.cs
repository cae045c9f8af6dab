/*
 * Picks font sizes once from the screen resolution and serves them through lazy getters, each of
 * which reloads all four fonts if its own font is null.
 */
using System;
using UnityEngine;

[Serializable]
public class FontManagerScript : MonoBehaviour
{
    private Font fontsButtonSmall;
    private Font fontsButtonBig;
    private Font fontsLabelSmall;
    private Font fontsLabelBig;
    public virtual Font getFontsButtonSmall()
    {
        if (fontsButtonSmall == null)
            loadFonts();
        return fontsButtonSmall;
    }
    public virtual Font getFontsButtonBig()
    {
        if (fontsButtonBig == null)
            loadFonts();
        return fontsButtonBig;
    }
    public virtual Font getFontsLabelSmall()
    {
        if (fontsLabelSmall == null)
            loadFonts();
        return fontsLabelSmall;
    }
    public virtual Font getFontsLabelBig()
    {
        if (fontsLabelBig == null)
            loadFonts();
        return fontsLabelBig;
    }
    public virtual void loadFonts()
    {
        // The scale is the smaller of width / 1024 and height / 768. An 800×600 screen gives 0.78,
        // which selects arial16 and arial24. A 1920×1080 screen gives 1.41, which falls in the
        // last branch: arial32 for buttons and large labels, and arial24 for small labels.
        var scale = Screen.width / 1024f;
        var scaleY = Screen.height / 768f;
        if (scaleY < scale)
            scale = scaleY;
        if (scale < 0.5f)
        {
            fontsButtonSmall = (Font)Resources.Load("arial12");
            fontsButtonBig = (Font)Resources.Load("arial16");
            fontsLabelSmall = fontsButtonSmall;
            fontsLabelBig = fontsButtonBig;
        }
        else if (scale < 0.8f)
        {
            fontsButtonSmall = (Font)Resources.Load("arial16");
            fontsButtonBig = (Font)Resources.Load("arial24");
            fontsLabelSmall = fontsButtonSmall;
            fontsLabelBig = fontsButtonBig;
        }
        else if (scale > 1.5f)
        {
            fontsButtonSmall = (Font)Resources.Load("arial48");
            fontsButtonBig = (Font)Resources.Load("arial64");
            fontsLabelSmall = fontsButtonSmall;
            fontsLabelBig = fontsButtonBig;
        }
        else
        {
            fontsButtonSmall = (Font)Resources.Load("arial32");
            fontsButtonBig = fontsButtonSmall;
            fontsLabelSmall = (Font)Resources.Load("arial24");
            fontsLabelBig = fontsButtonSmall;
        }
    }
    public virtual void Awake() => loadFonts();
}
