using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the palette; the player wears the selected skin and the six AI players the other colours.
/// </summary>
public class SkinManager : MonoBehaviour
{
    public static SkinManager instance;
    public List<Color> colorList = new List<Color> { Color.blue, Color.red, Color.green, Color.yellow, Color.cyan, Color.magenta, new Color(1, 0.5f, 0) };
    public int selectedSkin;

    void Awake()
    {
        instance = this;
    }

    public Color getPlayerColor()
    {
        return colorList[selectedSkin];
    }

    public List<Color> getAIColorList()
    {
        var list = new List<Color>(colorList);
        list.RemoveAt(selectedSkin);
        return list;
    }
}
