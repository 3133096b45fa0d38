/*
 * Drives gaze-based selection. Each frame, a ray is cast from the center of this object's camera.
 * When the ray rests on an object tagged UI or Collider, a fill image grows until it is full, and
 * then the hit object's RayCubeManger.UISwitchManger is called. RealTimeRayFire runs before
 * ActiveTimer in every frame: the first arms the fill through a delayed coroutine, and the second
 * advances or resets it. StaticClass.CurrentRayName holds the name of the last object hit, and a
 * change of name resets the fill and allows arming again.
 */
using UnityEngine;
using System.Collections;

public class RaySelectGUI : MonoBehaviour {

    bool TargetModeSw;
    
    GameObject TargetCross;

    /// <summary>
    /// Image whose fillAmount shows progress. It starts as the LoadBar object's Image and is
    /// replaced by the hit object's own Image when that object has one.
    /// </summary>
    UnityEngine.UI.Image LoadL;
    /// <summary>
    /// Delay before filling begins once a target is first hit. With the default 0 the coroutine
    /// still yields once before arming.
    /// </summary>
    float FirstWaitTime_f;

    bool Fill_Start;

    /// <summary>
    /// True while a new arming is allowed. It is cleared when the coroutine starts and set again by
    /// SetRayOutCallBack.
    /// </summary>
    bool JustOne_b = true;

    void Start() {  
       
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        // GameObject.Find needs an active object named LoadBar carrying an Image at startup.
        LoadL = GameObject.Find("LoadBar").GetComponent<UnityEngine.UI.Image>();
        LoadL.fillAmount = 0f;
    }

    void Update() {
        RealTimeRayFire();
        ActiveTimer();
   
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    IEnumerator RayCastOnce() {
        yield return new WaitForSeconds(FirstWaitTime_f);
        Fill_Start = true;
    }

    void ActiveTimer() {
        if (Fill_Start) {
            Ray ray = GetComponent<Camera>().ViewportPointToRay(new Vector3(0.5f, 0.5f));
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {
                if (hit.transform.tag == "UI" || hit.transform.tag == "Collider")
                {
                    // Grows by half per second, so a full bar takes about two seconds: at 60 fps
                    // each frame adds roughly 0.0083, reaching 1 after about 120 frames.
                    LoadL.fillAmount += Time.deltaTime * 0.5f;
                }
                else
                {
                    // Looking at an untagged object cancels the fill, while a miss leaves it
                    // unchanged.
                    Fill_Start = false;
                    LoadL.fillAmount = 0f;
                }
            }
            if (LoadL.fillAmount >= 1) {
                Fill_Start = false;
                // Reuses this frame's raycast hit and expects the hit object to carry a
                // RayCubeManger.
                hit.transform.GetComponent<RayCubeManger>().UISwitchManger();


            }
        }
    }

    /// <summary>
    /// Clears the fill and re-arms. It is called when the ray moves to a differently named object.
    /// </summary>
    void SetRayOutCallBack() {
        JustOne_b = true;
        Fill_Start = false;
        LoadL.fillAmount = 0f;
    }
    void RealTimeRayFire() {
        Ray ray = GetComponent<Camera>().ViewportPointToRay(new Vector3(0.5f, 0.5f));
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {
            if (TargetModeSw) {
                if (GameObject.Find("SphereTarget")) {
                    GameObject.Find("SphereTarget").transform.position = hit.point;
                }
                else {
                  // The collider is removed so the marker sphere is not struck by the next raycast
                  // itself.
                  GameObject TargetCross = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                  Destroy(TargetCross.GetComponent<SphereCollider>());
                  TargetCross.transform.localScale = new Vector3(10, 10, 10);
                  TargetCross.GetComponent<MeshRenderer>().material.color = Color.yellow;
                  TargetCross.name = "SphereTarget";
                }
            }

            if (hit.transform.tag == "UI" || hit.transform.tag == "Collider")
            {
                // Only one coroutine is started per target, because JustOne_b stays false until
                // the ray reaches another name.
                if (JustOne_b) {
                    if (hit.transform.GetComponent<UnityEngine.UI.Image>()) {
                        LoadL = hit.transform.GetComponent<UnityEngine.UI.Image>();
                    } 
                    StartCoroutine(RayCastOnce());
                    
                    JustOne_b = false;
                }
            }

            // This check runs after the arming block. On the first frame over a new object, a
            // stale JustOne_b is reset here, so arming happens on the following frame.
            if (StaticClass.CurrentRayName != hit.transform.name) {              
                SetRayOutCallBack();
                 StaticClass.CurrentRayName = hit.transform.name;
            }

            // Any hit object with a RayCubeManger is told every frame that the ray is on it.
            if (hit.transform.GetComponent<RayCubeManger>()) {
                hit.transform.GetComponent<RayCubeManger>().GetRealTimeRay();
            }
        }
    }
}
