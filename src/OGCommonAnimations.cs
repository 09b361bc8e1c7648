using UnityEngine;

public class OGCommonAnimations : Singleton<OGCommonAnimations>
{
    /// <summary>
    /// Shake distance in local units for a strength of 1.
    /// </summary>
    private const float ShakeDistance = 50f;

    /// <summary>
    /// Shakes go sideways (right, left, back) for time seconds, ending where it started.
    /// </summary>
    public void ShakeGameObject(GameObject go, float time, float strength)
    {
        if (go == null)
        {
            return;
        }
        float originX = go.transform.localPosition.x;
        float offset = strength * ShakeDistance;
        LeanTween.moveLocalX(go, originX + offset, time / 4f).setOnComplete(() =>
        {
            LeanTween.moveLocalX(go, originX - offset, time / 2f).setOnComplete(() =>
            {
                LeanTween.moveLocalX(go, originX, time / 4f);
            });
        });
    }
}
