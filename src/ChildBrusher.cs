/*
 * Each frame casts a ray straight down from this object. When the ray hits an ink canvas that
 * accepts a paint stroke, it records the cell under the object in ColorMap as owned by its player.
 * Both colour methods copy the player's colour to this renderer and the brush.
 */
using System;
using Es.InkPainter;
using UnityEngine;

public class ChildBrusher : MonoBehaviour
{
    [SerializeField] private Brush brush;

    [Serializable]
    enum UseMethodType
    {
        /// <summary>Specify by RaycastHit.</summary>
        RaycastHitInfo,
        /// <summary>Specify by a point. (such as Mouse point.)</summary>
        WorldPoint,
        /// <summary>Specify by nearest surface of InkCanvas from specified point. </summary>
        NearestSurfacePoint,
        /// <summary>Specify by the direct uv. </summary>
        DirectUV,
    }

    [SerializeField] UseMethodType useMethodType;

    public PlayerController p;


    public void skinUpdated()
    {
        GetComponent<Renderer>().material.color = p.playerColor;
        brush.Color = p.playerColor;
    }
    public void updateBrushColor()
    {
        GetComponent<Renderer>().material.color = p.playerColor;
        brush.Color = p.playerColor;
    }

    void Update()
    {
        var ray = new Ray(transform.position, Vector3.down);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            InkCanvas target = hit.transform.GetComponent<InkCanvas>();
            if (target != null)
            {
                // The grid is updated only when Paint reports success.
                if (target.Paint(brush, hit))
                {

                    // Four grid cells per world unit, and negative coordinates fold into the upper
                    // half of the grid. For example, with mapDimension 80, x = 2.5 gives cell 10
                    // and x = -2.5 gives 40 + 10 = 50.
                    int x = (int)(transform.position.x * 4);
                    int y = (int)(transform.position.z * 4);
                    if(transform.position.x < 0)
                    {
                        x = (int)(ColorMap.instance.mapDimension / 2 + (transform.position.x * -4));
                    }
                    if (transform.position.z < 0)
                    {
                        y = (int)(ColorMap.instance.mapDimension / 2 + (transform.position.z * -4));
                    }
                    ColorMap.instance.setPoint(x, y, p.playerId);
                }
            }
        }
    }
}
