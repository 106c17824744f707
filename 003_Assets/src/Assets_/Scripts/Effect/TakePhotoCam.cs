/*
 * Renders queued actors into RenderTextures with this object's camera, one request per frame. Add
 * queues a request and starts RunTake if it is idle, and Update restarts it if requests remain.
 * RunTake fits an orthographic view to the actor's mesh bounds and parents the actor under
 * _photoPos. It then waits a frame for the render, destroys the actor and notifies the requesting
 * object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class TakePhotoCam : MonoBehaviour
{
	struct sPhotoTarget
	{
		public GameObject targetObject;
		public RenderTexture targetPhoto;
		public GameObject targetActor;
	}
	/// <summary>
	/// RunTake sets this to true before its first yield, so Add and Update cannot start a second
	/// coroutine while one is running.
	/// </summary>
	bool isRun = false;
	
	public bool Ready
	{
		get
		{
			return !isRun;
		}
	}

	public GameObject _photoPos = null;
	/// <summary>
	/// This is the camera's own target texture, captured on the first run and restored after each
	/// photo.
	/// </summary>
	RenderTexture _orgTex = null;

	List<sPhotoTarget> _listPhoto = new List<sPhotoTarget>();
	
	// Update is called once per frame
	void Update () 
	{
		if (!isRun)
		{
			if (0 < _listPhoto.Count)
			{
				StartCoroutine(RunTake());
			}
		}
	}
	public void Add(GameObject target, RenderTexture photo, GameObject actor)
	{
		sPhotoTarget param;
		param.targetObject = target;
		param.targetPhoto = photo;
		param.targetActor=actor;
		_listPhoto.Add(param);

		if (!isRun)
		{
			StartCoroutine(RunTake());
		}
	}
	protected IEnumerator RunTake()
	{
		isRun = true;
		while (0<_listPhoto.Count)
		{
			while(0<_photoPos.transform.childCount)
			{
				DestroyImmediate(_photoPos.transform.GetChild(0).gameObject);
				break;
			}
			if (null==_orgTex)
			{
				_orgTex = camera.targetTexture;
			}
			camera.enabled = true;
			camera.targetTexture = _listPhoto[0].targetPhoto;

			MeshFilter[] list=_listPhoto[0].targetActor.GetComponentsInChildren<MeshFilter>();
			// The bounds are relative to the actor's position, and the first vertex seeds them so
			// that the origin is not included.
			Bounds bound = new Bounds(Vector3.zero, Vector3.zero);
			bool bFirstBound = true;
			foreach (MeshFilter filter in list)
			{
				Vector3[] vertexList = filter.mesh.vertices;
				foreach (Vector3 vertex in vertexList)
				{
					if (true == bFirstBound)
					{
						bFirstBound = false;
						bound.center = filter.gameObject.transform.position - _listPhoto[0].targetActor.transform.position + vertex;
						bound.extents = Vector3.zero;
					}
					else
					{
						bound.Encapsulate(filter.gameObject.transform.position - _listPhoto[0].targetActor.transform.position + vertex);
					}
				}
			}
			float maxSize = float.MinValue;
			maxSize = Mathf.Max(maxSize, bound.size.x);
			maxSize = Mathf.Max(maxSize, bound.size.y);
			maxSize = Mathf.Max(maxSize, bound.size.z);

			// This is half the largest size, so a size of (2,4,1) gives 2 and the view spans 4
			// units. If no meshes are found, it is 0.
			camera.orthographicSize = maxSize*0.5f;

			_listPhoto[0].targetActor.transform.parent = _photoPos.transform;
			// This shifts the actor so that the center of its bounds sits at _photoPos.
			_listPhoto[0].targetActor.transform.localPosition = new Vector3(-bound.center.x, -bound.center.y, -bound.center.z);
			_listPhoto[0].targetActor.transform.localRotation = Quaternion.identity;
			_listPhoto[0].targetActor.transform.localScale = Vector3.one;
			// Waiting one frame lets the camera render into targetPhoto.
			yield return null;

			Destroy(_listPhoto[0].targetActor);
			if(_listPhoto[0].targetObject)
			{
				if(_listPhoto[0].targetObject.GetComponent<InvenItem>()!=null)
				{_listPhoto[0].targetObject.GetComponent<InvenItem>().OnSuccedPhoto();}
				else _listPhoto[0].targetObject.SendMessage("OnSuccedPhoto", SendMessageOptions.DontRequireReceiver);
			}
			// The request is removed only after the notification, so index 0 still refers to it
			// until then.
			_listPhoto.RemoveAt(0);

			camera.targetTexture = _orgTex;
			camera.enabled = false;
		}
		isRun=false;
	}
}
