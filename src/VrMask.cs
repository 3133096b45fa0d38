/*
 * Controls a mask mesh and scene fog with DOTween. Setters write the mask material directly, while
 * coroutines tween the material's _Alpha float, its color alpha, or the fog distances, and yield
 * until the tween completes. The last instance to run Awake is reachable through Instance, and the
 * mask falls back to this object's MeshRenderer when none is assigned.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using DG;

public class VrMask : MonoBehaviour {

    // Singleton
    private static VrMask _instance;
    public static VrMask Instance { get { return _instance; } }
    void Awake() { _instance = this; }

    public MeshRenderer mask;
    
    void Start()
    {     
        if (mask == null)
        {
            mask = GetComponent<MeshRenderer>();
        }
    }
    float ddd;

    void Update() {
        if (Input.GetKeyDown("d"))
        {

        }                   
    }

    /// <summary>
    /// Set the mask's value in [0, 1].
    /// </summary>
    public float MaskValue
    {
        set
        {
            // Out-of-range values are logged and ignored, not clamped.
            if (value < 0 || value > 1)
            {
                Debug.LogWarning("Invalid value.");
                return;
            }
            if (mask == null)
            {
                Debug.LogError("Mask Mesh is null.");
                return;
            }

            // Writes a shader property named _Alpha, which has an effect only if the material's
            // shader defines it.
            mask.material.SetFloat("_Alpha", value);

        }
    }

    public float Maskblack
    {
        set
        {
            if (value < 0 || value > 1)
            {
                Debug.LogWarning("Invalid value.");
                return;
            }
            if (mask == null)
            {
                Debug.LogError("Mask Mesh is null.");
                return;
            }
            // The passed value is only range-checked; the color becomes opaque black whatever
            // value is given.
            mask.material.color = Color.black;
        }
    }

    public IEnumerator FadeIn(float duration = 1f)
    {
        // Tweens _Alpha to 0 over the duration, while FadeOut tweens it to 1; both use InOutCubic
        // easing.
        yield return StartCoroutine(FadeTo(0f, duration, Ease.InOutCubic, false));
    }
    public IEnumerator FadeOut(float duration = 1f)
    {
        yield return StartCoroutine(FadeTo(1f, duration, Ease.InOutCubic, false));
    }

    public IEnumerator FadeTo(float target, float duration = 1f,Ease ease= Ease.InOutCubic,bool IsOverlay = false,System.Action onComplete = null)
    {
        if (mask == null)
        {
            Debug.LogError("Mask Mesh is null.");
            yield break;
        }

        // Overlay mode fades the alpha of the material color; otherwise the _Alpha shader float is
        // tweened.
        if (IsOverlay)
        {
            yield return mask.material.DOFade(target, duration).SetEase(ease).WaitForCompletion();
        }
        else
        {
            yield return mask.material.DOFloat(target, "_Alpha", duration).SetEase(ease).WaitForCompletion();
        }

        // Called only after the tween finishes, and never when the mask is null.
        if (onComplete != null) {
            onComplete();          
        }           
    }

    public IEnumerator FogFadeTo(float target ,float from =0,float duration = 1f,Ease ease = Ease.Linear)
    {
        // from is the end value for fogStartDistance, not a starting value, and at 0 the start
        // distance is left untouched. This tween runs alongside the other and is not awaited.
        if (from != 0)
        {
            DOTween.To(() => { return RenderSettings.fogStartDistance; }, x => {RenderSettings.fogStartDistance = x; }, from, duration).SetEase(ease);
        }
        // The coroutine ends when fogEndDistance reaches target; for example, FogFadeTo(100, 20)
        // moves the end distance to 100 and the start distance to 20 over one second.
        yield return DOTween.To(() => { return RenderSettings.fogEndDistance; }, x => { RenderSettings.fogEndDistance = x; }, target, duration).SetEase(ease).WaitForCompletion(); 
    }
    
}
