/*
 * Lets the player pick a lobby map tile by tapping or clicking. Awake limits raycasts to the
 * MapTile layer, and Start numbers every tile across the four regional arrays with one running
 * index. Each Update passes a new touch or a left click to Press, which raycasts from the camera
 * and raises each tile it hits.
 */
using UnityEngine;

public class UI_LOBBY_MapTile : MonoBehaviour {
   
    public GameObject _SanFrancisco;
    public GameObject _Nevada;
    public GameObject _LA;
    public GameObject _SanDiego;
    public GameObject[] _SanFranciscos;
    public GameObject[] _Nevadas;
    public GameObject[] _LAs;
    public GameObject[] _SanDiegos;
    private int _FullTileCnt;

    public Camera _camra;    
    private int _layerMask = ~(1 << 2); //전체에서 하나만 제외    
    public float _lengthMultiCheck = 3;
    	
    void Awake()
    {
        // This replaces the field initializer. If no layer is named MapTile, NameToLayer returns
        // -1; C# masks the shift count to 31, so the mask then selects only layer 31.
        _layerMask = 1 << LayerMask.NameToLayer("MapTile");  // 원하는 레이어만 켬
    }

    void Start () 
    {
        _FullTileCnt = 0;        
        _FullTileCnt += _SanFranciscos.Length;
        _FullTileCnt += _Nevadas.Length;
        _FullTileCnt += _LAs.Length;
        _FullTileCnt += _SanDiegos.Length;
     
        SetMissionToTile();
    }
        
    void Update()
    {
        if( 0 < Input.touchCount )
        {
            Touch oTouch = Input.GetTouch(0);
            if( TouchPhase.Began == oTouch.phase )
            {
                Press(oTouch.position);
            }
        }                

        // 터치가 되지 않았을때
        if( Input.GetMouseButtonDown(0) )
        {
            Press( Input.mousePosition );
        }        
    }

    void SetMissionToTile()
    {        
        // The index runs on across the arrays in the order _SanFranciscos, _Nevadas, _LAs,
        // _SanDiegos. With three entries in _SanFranciscos, the first Nevada tile gets 3. Every
        // element needs a UI_LOBBY_Tile component.
        int LocationIndex = 0;
        for (int i = 0; i < _SanFranciscos.Length; i++)
        {  
            _SanFranciscos[i].GetComponent<UI_LOBBY_Tile>()._TileNum = LocationIndex;
            LocationIndex++;
        }
        
        for (int i = 0; i < _Nevadas.Length; i++)
        {     
            _Nevadas[i].GetComponent<UI_LOBBY_Tile>()._TileNum = LocationIndex;
            LocationIndex++;
        }
        
        for (int i = 0; i < _LAs.Length; i++)
        {   
            _LAs[i].GetComponent<UI_LOBBY_Tile>()._TileNum = LocationIndex;
            LocationIndex++;
        }      
       

        for (int i = 0; i < _SanDiegos.Length; i++)
        {        
            _SanDiegos[i].GetComponent<UI_LOBBY_Tile>()._TileNum = LocationIndex;
            LocationIndex++;
        }                     
    }
    
    void Press(Vector2 screenPos)
    {        
         if( null == _camra )
         {
             return;
         }

         // Probes the tap point plus four points offset by _lengthMultiCheck pixels. With 3 and a
         // tap at (100,50), the points are (103,50), (97,50), (100,53) and (100,47).
         Vector2[] TouchCheckPos = new Vector2[]
         {             
             screenPos,
             screenPos + new Vector2(_lengthMultiCheck, 0 ),
             screenPos + new Vector2(-_lengthMultiCheck, 0 ),
             screenPos + new Vector2(0, _lengthMultiCheck ),
             screenPos + new Vector2(0, -_lengthMultiCheck )
         };

         for(int i=0; i<5;++i)
         {
             RaycastHit oHitPoint;
             // Each ray reaches at most 200 units and only the masked layer. Each probe that hits
             // calls SetMoveUP, so a tile under several probes is raised several times.
             if (Physics.Raycast(_camra.ScreenPointToRay(TouchCheckPos[i]), out oHitPoint,200 , _layerMask))
             {
                 oHitPoint.collider.gameObject.GetComponent<UI_LOBBY_Tile>().SetMoveUP();
                 int result = oHitPoint.collider.gameObject.GetComponent<UI_LOBBY_Tile>()._TileNum;
                 Debug.Log(result.ToString());
             }
         }
    }    
}
