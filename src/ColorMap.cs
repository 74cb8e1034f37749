/*
 * Holds an 80 by 80 ownership grid of player ids, with -1 for unowned cells. Each change of owner
 * becomes a score update, so every player's score tracks the cells they own.
 */
using UnityEngine;

public class ColorMap : MonoBehaviour
{
    [HideInInspector]public int mapDimension;
    public int[][] colorArray;
    public static ColorMap instance;
    void Awake()
    {
        instance = this;

        mapDimension = 80;
        colorArray = new int[mapDimension][];
        for (int i = 0; i < mapDimension; i++)
        {
            colorArray[i] = new int[mapDimension];
            for (int j = 0; j < mapDimension; j++)
            {
                colorArray[i][j] = -1;
            }
        }
    }

    public void reset()
    {

        for (int i = 0; i < mapDimension; i++)
        {
            for (int j = 0; j < mapDimension; j++)
            {
                colorArray[i][j] = -1;
            }
        }
    }

    public void setPoint(int x, int y, int ownerId)
    {
        if(x >= mapDimension || y >= mapDimension)
        {
            return;
        }
        // Repainting one's own cell changes nothing. Taking a cell from another player costs that
        // player a point before the new owner gains one.
        if (colorArray[x][y] == ownerId)
        {
            return;
        }
        else if(colorArray[x][y] != -1)
        {
            GameController.instance.lostAPoint(colorArray[x][y]);
        }

        colorArray[x][y] = ownerId;
        GameController.instance.gainAPoint(ownerId);
    }
}
