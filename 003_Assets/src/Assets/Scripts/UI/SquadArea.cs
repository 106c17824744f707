/*
 * Keeps a squad ring and arrow under the main player. Each frame, it places both at the player's x
 * and z at height 0.2 and spins the ring. When MainLogic has a current indicator, it turns the
 * arrow flat toward it. SetParentTrans and SetPosObject only store references, and tr is an empty
 * GameObject created on demand.
 */
using UnityEngine;

public class SquadArea : MonoBehaviour {

    public GameObject _SquadArrow;
    public GameObject _SquadRound;
    public float _rotateSpeed = 0.25f;

    private Transform _ArrowTrans;
    private Transform _RoundTrans;
    private Transform trTmp;
    private Transform tr;
    private GameObject _posObject;
    // Use this for initialization
    void Start ()
    {
        _ArrowTrans = _SquadArrow.transform;
        _RoundTrans = _SquadRound.transform;

        // tr may already exist if SetParentTrans ran before Start, so it is only created when
        // missing.
        if(tr == null)
        {
            tr = new GameObject().transform;
        }
    }

    public void SetParentTrans(Transform tr_Parent)
    {
        trTmp = tr_Parent;

        if(tr == null)
        {
            tr = new GameObject().transform;
        }
        tr.position = new Vector3(0f, 0f, 0f);
    }

    public void SetPosObject(GameObject obj)
    {
        _posObject = obj;
    }
	
	// Update is called once per frame
	void Update ()
    {
        _RoundTrans.position = new Vector3(
            MainLogic.instance.Player.transform.position.x,
            0.2f,
            MainLogic.instance.Player.transform.position.z
            );
        // The spin is 100 × _rotateSpeed degrees per second around local z. The default 0.25 gives
        // 25 degrees per second.
        _RoundTrans.Rotate(0f, 0f, Time.deltaTime * 100 * _rotateSpeed);

        _ArrowTrans.position = new Vector3(
            MainLogic.instance.Player.transform.position.x,
            0.2f,
            MainLogic.instance.Player.transform.position.z
            );

        // With no indicator, the arrow keeps its last facing.
        if (MainLogic.instance._CurIndicator == null)
            return;
        Vector3 vDir = (MainLogic.instance._CurIndicator.transform.position - _ArrowTrans.position).normalized;
        // Zeroing y after normalizing keeps the arrow level, even though the vector is then
        // shorter than one.
        vDir.y = 0f;
        _ArrowTrans.forward = vDir;
    }
}
