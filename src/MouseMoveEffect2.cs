/*
 * Moves two particle objects after the mouse while the left button is held. On press, both are
 * snapped to the cursor and ParticleDragWithoutEnd is switched off and on again. Each frame they
 * then ease toward the cursor's world point. On release only ParticleDrag is hidden.
 */
using UnityEngine;

public class MouseMoveEffect2 : MonoBehaviour {

	public GameObject ParticleDrag;
	public GameObject ParticleDragWithoutEnd;
	private float Speed = 8f;

	private Camera cam;
	// Reference to main camera
	Camera MainCamera
	{
		get {
			if (cam == null)
				cam = Camera.main;
			return cam;
		}
		set
		{
			if (cam == null)
				cam = Camera.main;
			cam = value;
		}
	}

	private bool OnTouch;

	//These three help move the game object
	private Vector3 MousePosition, 
			MouseScreenToWorld, 
			Position;  

	//Takes care of the distance between
	//the camera and the game object
	private float DistanceFromCamera = 4f;

	private void Awake()
	{
		MainCamera = Camera.main;
	}

	private void Update()
	{
		TouchEffect();
		if (OnTouch){
			GetMousePosition();
			FollowMouse();
		}
	}

	private void GetMousePosition()
	{
		MousePosition = Input.mousePosition;
		// The z value is the distance in front of the camera at which ScreenToWorldPoint places
		// the point, here 4 units.
		MousePosition.z = DistanceFromCamera;
		MouseScreenToWorld = Camera.main.ScreenToWorldPoint(MousePosition);
	}

	private void FollowMouse()
	{
		// This easing is frame-rate independent: with Speed 8 at 60 fps, 1 - exp(-8/60) ≈ 0.125,
		// so each frame covers about an eighth of the remaining gap.
		Position = Vector3.Lerp(
			ParticleDrag.transform.position,
			MouseScreenToWorld,
			1f - Mathf.Exp(-Speed * Time.deltaTime));
		
		Position = Vector3.Lerp(
			ParticleDragWithoutEnd.transform.position,
			MouseScreenToWorld,
			1f - Mathf.Exp(-Speed * Time.deltaTime));

		// Both objects take the result of the second Lerp.
		ParticleDrag.transform.position = Position;
		ParticleDragWithoutEnd.transform.position = Position;
	}

	private void TouchEffect(){
		// マウスクリック
		if( Input.GetMouseButtonDown(0)){
			ParticleDragWithoutEnd.SetActive(false);


			this.ReniewMousePosition();
			OnTouch = true;

			ParticleDrag.SetActive(true);
			ParticleDragWithoutEnd.SetActive(true);
		}
		
		// マウスクリック解除
		if(Input.GetMouseButtonUp(0)){
			OnTouch = false;
			ParticleDrag.SetActive(false);
		}
	}

	private void ReniewMousePosition()
	{
		GetMousePosition();
		Position = MouseScreenToWorld;

		ParticleDrag.transform.position = Position;
		ParticleDragWithoutEnd.transform.position = Position;
	}

}
