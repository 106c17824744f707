/*
 * Keeps a UI label over a 3D target. Each LateUpdate projects the target's world position to
 * viewport coordinates with the main camera, then back to world space with the current UI camera
 * at a fixed depth. OnFinished and Destroy remove the target's parent object and the label.
 */
using UnityEngine;

public class ObjectLabel : MonoBehaviour {
public Transform _target;
public float _fDepth;

private Camera _mainCamera;
private Camera _uiCamera;

private Transform _transform;
private Vector3 _newPos;

private AutoDestuctProp _AutoDestuctProp;
private UILabel _UIlabel;
	// Use this for initialization
	void Start () 
	{
		_transform = transform;
		_mainCamera = Camera.main;	
		_uiCamera = UICamera.currentCamera;

		_AutoDestuctProp =  GetComponent<AutoDestuctProp>();
		_UIlabel =  GetComponent<UILabel>();
	}
	// Update is called once per frame
	void LateUpdate () 
	{
		// This is read again every frame so the latest UI camera is used; with no UI camera or
		// target, the label keeps its last position.
		_uiCamera = UICamera.currentCamera;
		
		if( _target != null && _uiCamera)
		{
			_newPos = _mainCamera.WorldToViewportPoint(_target.position);
			// The viewport z is replaced so the point is unprojected at _fDepth from the UI
			// camera.
			_newPos.z = _fDepth;
			_newPos = _uiCamera.ViewportToWorldPoint(_newPos);
				
			_newPos.x = _newPos.x * 360;
			_newPos.y = _newPos.y * 360;
			// Only x and y are kept, so the label stays in its parent's plane.
			_newPos.z = 0f;
				
			_transform.localPosition  = _newPos;
		}
	}
	
	public void OnFinished()
	{
		// Unity's Destroy only takes effect at the end of the frame, so the label is deactivated
		// first to hide it at once.
		this.gameObject.SetActive(false);
		
		if(_target)
		Destroy(_target.parent.gameObject);
		
		Destroy(this.gameObject);	
	}
	
	public void Destroy()
	{
		if(_target)
		Destroy(_target.parent.gameObject);
		
		Destroy(this.gameObject);	
	}
}
