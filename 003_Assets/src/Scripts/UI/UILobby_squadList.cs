/*
 * Shows the four squad members in the lobby. For each slot it loads the character's prefab from
 * the character table, replaces any model under the matching PC anchor and starts its animator in
 * the ready state. The models are built in Start and rebuilt on the next enable after each
 * disable.
 */
using UnityEngine;

public class UILobby_squadList : MonoBehaviour {

	// Use this for initialization
	void Start () {
		OnRecvSlotInfo();
	}

	/// <summary>
	/// Set by OnDisable. The first OnEnable runs before Start with this flag false, so the initial
	/// build happens only once.
	/// </summary>
	private bool reset = false;

	void OnEnable()
	{
		if( reset )
		{
			OnRecvSlotInfo();
			
			reset = false;
		}
	}
	
	void OnDisable()
	{
		reset = true;
	}
	
	public Transform PC01;
	public Transform PC02;
	public Transform PC03;
	public Transform PC04;
	
	void OnRecvSlotInfo()
	{
		
		// Slots 0 to 3 map to PC01 to PC04 in order.
		for( int i = 0; i < 4; ++i )
		{
			int charID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._charID;
			
			string _path = CSVLoader<CharTable>.instance.GetData()[ charID ].prefabPath;
			
			GameObject chrRes = Resources.Load( _path ) as GameObject;
			GameObject chrObj = GameObject.Instantiate( chrRes ) as GameObject;
			
			
			Vector3 _vec = new Vector3(1, 1, 1);
			
			// The prefab's local scale is saved because assigning parent keeps the world scale and
			// changes the local value; it is restored after reparenting.
			_vec = chrObj.transform.localScale;
			switch( i )
			{
			case 0:
				// DestroyImmediate removes the child at once, so childCount drops and the loop
				// ends with the anchor empty before the new model is added.
				while( PC01.transform.childCount > 0 )
				{
					DestroyImmediate( PC01.transform.GetChild( 0 ).gameObject );
				}
					chrObj.transform.parent = PC01.transform;
					chrObj.transform.localPosition = Vector3.zero;
					chrObj.transform.localRotation = Quaternion.identity;
					
					chrObj.transform.localScale = _vec;
				break;
			case 1:
			while( PC02.transform.childCount > 0 )
				{
					DestroyImmediate( PC02.transform.GetChild( 0 ).gameObject );
				}
					chrObj.transform.parent = PC02.transform;
					chrObj.transform.localPosition = Vector3.zero;
					chrObj.transform.localRotation = Quaternion.identity;
					
					chrObj.transform.localScale = _vec;
				break;
			case 2:
			while( PC03.transform.childCount > 0 )
				{
					DestroyImmediate( PC03.transform.GetChild( 0 ).gameObject );
				}
					chrObj.transform.parent = PC03.transform;
					chrObj.transform.localPosition = Vector3.zero;
					chrObj.transform.localRotation = Quaternion.identity;
					
					chrObj.transform.localScale = _vec;
				break;
			case 3:{
			while( PC04.transform.childCount > 0 )
				{
					DestroyImmediate( PC04.transform.GetChild( 0 ).gameObject );
				}
				chrObj.transform.parent = PC04.transform;
				chrObj.transform.localPosition = Vector3.zero;
				chrObj.transform.localRotation = Quaternion.identity;
					
				chrObj.transform.localScale = _vec;
				}
				break;
			}

            // When SetPlayerAni returns an animator, it is enabled and its READY bool is set to
            // true.
            Animator chrAnim = PlayerController.SetPlayerAni(chrObj, charID);
			if (chrAnim)
			{
				chrAnim.enabled = true;
				
				chrAnim.SetBool("READY", true);

			}
		}
	}
}
