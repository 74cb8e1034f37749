// Renderer stand-in for InkPainter (Es.InkPainter): the canvas records where and in which colour
// it was painted instead of drawing into a texture.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Es.InkPainter
{
    [Serializable]
    public class Brush
    {
        public Color Color;
    }

    public class InkCanvas : MonoBehaviour
    {
        /// <summary>Each painted point with the colour it was painted last.</summary>
        public Dictionary<Vector3, Color> paintedPoints = new Dictionary<Vector3, Color>();

        public bool Paint(Brush brush, RaycastHit hit)
        {
            paintedPoints[hit.point] = brush.Color;
            return true;
        }

        public void ResetPaint()
        {
            paintedPoints.Clear();
        }
    }
}
