/*
 * Tweens this object's position and rotation between preset camera views with LeanTween; the
 * player view reads its position from MainScript's bus, so Start must run first.
 */
using UnityEngine;
using DigitalRubyShared;

public class CameraControler : MonoBehaviour
{
    public Vector3 posDefault;
    public Vector3 posZoomInterior;

    public Vector3 rotDefault;
    public Vector3 rotZoomPlayer;
    public Vector3 rotZoomInterior;
    MainScript mainScript;
    // Start is called before the first frame update
    void Start()
    {
        mainScript = FindObjectOfType<MainScript>();
    }

    public void zoomToDefault()
    {
        // Stops any running tween on this object so a new zoom does not compete with an earlier
        // one.
        LeanTween.cancel(gameObject);
        LeanTween.move(gameObject, posDefault, 0.5f).setEase(LeanTweenType.easeInOutCirc);
        LeanTween.rotate(gameObject, rotDefault, 0.6f);

        
    }
    public void zoomToPlayer()
    {
        
    // Read at call time, so it follows whichever bus mainBus holds now.
    Vector3 posZoomPlayer = mainScript.mainBus.GetComponent<BusScript>().posZoomPlayer;
        LeanTween.cancel(gameObject);
        LeanTween.move(gameObject, posZoomPlayer, 0.5f).setEase(LeanTweenType.easeInOutCirc);
        LeanTween.rotate(gameObject, rotZoomPlayer, 0.6f);

        
    }
    public void zoomToInterior() { }
}
