/*
 * Defines a visitor that is applied to a GameObject, with two visitors that walk the whole
 * hierarchy depth-first, children before the object itself. One sets the alpha of every Graphic,
 * and the other gives world-space canvases a camera.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dortatec
{
    public interface IGameObjectVisitor
    {
        void Visit(GameObject go);
    }

    public class AlphaVisitor : IGameObjectVisitor
    {
        public float alpha = 1.0f;
        public AlphaVisitor(float alpha)
        {
            this.alpha = alpha;
        }

        public void Visit(GameObject go)
        {
            for (int i = 0, count = go.transform.childCount; i < count; ++i)
            {
                GameObject child = go.transform.GetChild(i).gameObject;
                Visit(child);
            }
            // Only alpha changes; red, green and blue are kept.
            Graphic graphic = go.GetComponent<Graphic>();
            // Objects without a Graphic are skipped.
            if (graphic != null)
                graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, alpha);
        }
    }

    public class CanvasCameraAssignmentVisitor : IGameObjectVisitor
    {
        public CanvasCameraAssignmentVisitor()
        {
        }

        public Camera Camera
        {
            get;
            set;
        }

        public void Visit(GameObject go)
        {
            for (int i = 0, count = go.transform.childCount; i < count; ++i)
            {
                GameObject child = go.transform.GetChild(i).gameObject;
                Visit(child);
            }
            Canvas[] canvases = go.GetComponents<Canvas>();
            foreach (Canvas canvas in canvases)
            {
                // Only world-space canvases with no camera are touched, so cameras already set are
                // kept. If Camera is unset, those canvases stay without one.
                if (canvas.renderMode == RenderMode.WorldSpace && canvas.worldCamera == null)
                {
                    canvas.worldCamera = Camera;
                }

            }
        }
    }
}
