// Stand-in for the Unity engine (UnityEngine.UI): Graphic, Image, Text and Toggle; nothing renders.
using System.Collections;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        // The colour's alpha becomes the given one once the duration has passed.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            if (duration <= 0 || !gameObject.activeInHierarchy)
            {
                color.a = alpha;
                return;
            }
            StartCoroutine(FadeAlpha(alpha, duration, ignoreTimeScale));
        }

        IEnumerator FadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            double end = (ignoreTimeScale ? Time.unscaledNow : Time.now) + duration - 1e-6;
            while ((ignoreTimeScale ? Time.unscaledNow : Time.now) < end)
            {
                yield return null;
            }
            // Here alpha jumps at the end and is written to color; Unity fades the canvas
            // renderer's alpha smoothly and leaves color unchanged.
            color.a = alpha;
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public TextAnchor alignment = TextAnchor.UpperLeft;
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }
}
