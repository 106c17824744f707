/*
 * Moves the object every frame by the device's tilt, scaled by frame time. If that step leaves the
 * local square from -100 to 100 on x or y, it is undone. Arrow keys then add their own movement.
 */
using UnityEngine;

public class AccCloud : MonoBehaviour {
	
	//경계박스
	private bool IsLock;
	
	//구름움직임속도
	private float speed = 1.0f;	
	
	//Use this for initialization
	void Start () {
		
	}
	
	//Update is called once per frame
	void Update () {
		
		// <= frame의 차이만큼
		float dist = Time.deltaTime * speed;
						
		Vector3 direction = Vector3.zero;

		// 기기의 기울기 값을 읽어 옴
		direction.x = Input.acceleration.x;
		direction.y = Input.acceleration.y;
	
	
		// Caps the tilt vector at length 1. For example, (0.8, 0.8) has sqrMagnitude 1.28 and
		// becomes about (0.707, 0.707).
		if (direction.sqrMagnitude > 1) {
			direction.Normalize();
		}
		
		direction *= dist;

		Transform myTransform = transform;
		
		myTransform.Translate(direction);
		
		//경계상자
		if(myTransform.localPosition.x < -100f){ IsLock = true; }
		
		if(myTransform.localPosition.x >= 100f){ IsLock = true; }
		
		if(myTransform.localPosition.y < -100f){ IsLock = true; }
		
		if(myTransform.localPosition.y >= 100f){ IsLock = true; }
			
					
			// Undoes this frame's tilt step, restoring the previous position.
			if(IsLock){ transform.Translate(-direction);}
			
			IsLock = false;
			
			if(!IsLock){
				if(Input.GetKey(KeyCode.UpArrow)){ transform.Translate(new Vector3(0,1,0) * dist);}
				
				if(Input.GetKey(KeyCode.DownArrow)){ transform.Translate(new Vector3(0,-1,0) * dist);}
				
				if(Input.GetKey(KeyCode.LeftArrow)){ transform.Translate(new Vector3(-1,0,0) * dist);}
				
				if(Input.GetKey(KeyCode.RightArrow)){ transform.Translate(new Vector3(1,0,0) * dist);}
				
			}
		
	}
}
