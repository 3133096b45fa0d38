/*
 * Runs a ray-selectable VR menu button. On start, inactive buttons lose their collider, and menu
 * buttons fade in from black while background audio rises over five seconds. Each frame the hover
 * flags reset once the shared current ray name stops matching this object. GetRealTimeRay sets
 * those flags. RayCastAndShow runs the UI_Num action for objects tagged "UI".
 */
using UnityEngine;
using UnityEngine.Rendering;
using DG.Tweening;


public class RayCubeManger : MonoBehaviour {

	/// <summary>
	/// 0 and 1 load scenes, 2 quits, and any other value does nothing.
	/// </summary>
	public int UI_Num;

	public bool IsActive = true;//为激活的按钮 默认都为true
	public bool IsMenu = true;//菜单


	private bool RayOut = true; //是否接受

	private bool RayIs;

	private void Start()
	{
		if (!IsActive)
		{
			GetComponent<Collider>().enabled = false;
		}
		if (IsMenu == true)
		{
			// Setting the mask opaque first makes the fade to 0 start from black.
			VrMask.Instance.Maskblack = 1;
			StartCoroutine(VrMask.Instance.FadeTo(0, 5f, Ease.InOutCubic, true, null));

			GameObject.Find("AudioSource").GetComponent<AudioSource>().volume = 0;
			GameObject.Find("AudioSource").GetComponent<AudioSource>().DOFade(1, 5);
		}
	}

	void Update()
	{
		SetRayOutCallBack();
		if (Input.GetKeyDown("a"))
		{
			StartCoroutine(LookAtCamCube.Instance.WaitSecFix());
		}
	}

	public void RayCastAndShow()
	{
		if (transform.tag == "UI")
		{
			UISwitchManger();
		}
	}



	void SetRayOutCallBack()
	{
		if (StaticClass.CurrentRayName != transform.name)
		{
			// RayOut limits the reset to once per exit instead of every frame.
			if (RayOut == true)
			{
				RayIs = false;
				RayOut = false;
			}
		}

	}

	public void GetRealTimeRay()
	{
		// RayIs blocks repeated setup until SetRayOutCallBack clears it.
		if (RayIs == true)
		{
			return;
		}
		RayIs = true;
		RayOut = true;
	}
	public void UISwitchManger()
	{
		switch (UI_Num)
		{
			case 0:
				GameObject.Find("AudioSource").GetComponent<AudioSource>().DOFade(0, 2);
				GetComponent<AudioSource>().Play();
				// The scene loads in the completion callback, only after the screen is black.
				StartCoroutine(VrMask.Instance.FadeTo(1, 2.5f, Ease.InOutCubic, true, () =>
				{
					GameObject.Find("bokeh3").SetActive(false);
					Application.LoadLevel("01");
				}));
				break;
			case 1:
				GameObject.Find("AudioSource").GetComponent<AudioSource>().DOFade(0, 2);
				GetComponent<AudioSource>().Play();
				StartCoroutine(VrMask.Instance.FadeTo(1, 2.5f, Ease.InOutCubic, true, () =>
				{
					GameObject.Find("bokeh3").SetActive(false);
					Application.LoadLevel("00");
				}));
				break;
			case 2:
				Application.Quit();
				print("Quit");
			break;
		}
	}


	void OnDrawGizmos()
	{
		Gizmos.color = new Color(0.5f, 0.9f, 1f, 0.15f);
		Gizmos.DrawCube(GetComponent<Collider>().bounds.center, GetComponent<Collider>().bounds.size);
	}
	void OnDrawGizmosSelected()
	{
		// Alpha is raised from 0.15 to 0.75 so the selected button's bounds stand out.
		Gizmos.color = new Color(0.5f, 0.9f, 1f, 0.75f);
		Gizmos.DrawCube(GetComponent<Collider>().bounds.center, GetComponent<Collider>().bounds.size);
	}
}
