/*
 * Drags a player object toward the mouse or first touch while keeping it inside an orthographic
 * camera's view. Update acts only while play is on, the player is neither dead nor winning and the
 * game isn't paused, then picks touch or mouse handling by platform. Both handlers set _isMove and
 * the pointer offset in distance, which OnMove uses each frame to clamp a target and ease toward
 * it. FlyWin ends a level with the win popup, sometimes after an interstitial.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerMove : MonoBehaviour {
	[SerializeField] public static PlayerMove Ins;
	
	[SerializeField] private Transform Trns;
	public int speed = 10;
	public Vector2 distance;
	[SerializeField] private float MinX, MinY, MaxX, MaxY;
	public bool _isMove;
	private Vector2 ToPosition;
	public Camera MainCamera;
	public Vector2 OldPos;
	
	[SerializeField] public bool IsWin;
	public Transform PointFlyWin;
	
	public void Awake()
	{
		// Other scripts reach the player through PlayerMove.Ins, and the last instance to wake
		// replaces it.
		PlayerMove.Ins = this;
		Trns = transform;
		MainCamera = Camera.main;
		OldPos = transform.position;
	}
	private void OnEnable()
	{
		ResetPlayer();
	 
	}
	public void ResetPlayer()
	{
		IsWin = false;
		_isMove = false;
		transform.position = OldPos;
		ToPosition = transform.position;
		MainCamera.transform.position = new Vector3(0, 0, -10);
	}
	// Use this for initialization
	void Start () {
		// With orthographicSize 5 and aspect 0.5625, the bounds become x in [-2.8125, 2.8125] and
		// y in [-4, 5]. They match the screen only while the camera sits at the origin, as
		// ResetPlayer leaves it.
		float height = MainCamera.orthographicSize ;
		float width = MainCamera.aspect * height;
		MaxX = width;
		MinX = -MaxX;
		MaxY = height;
		MinY = -MaxY+1f;
	}
	
	public Vector2 PlayerPos;
	public Vector2 oldPos;
	public Vector2 newPos;
	Vector3 dragTarget;
	/// <summary>
	/// Adds each frame's pointer movement to PlayerPos instead of keeping an offset. The result is
	/// applied only while inside the bounds, which reach y = -MaxY + 1 for the mouse and -MaxY +
	/// 0.5 for touch.
	/// </summary>
	public void MobileMove1()
	{
		if (Input.GetMouseButtonDown(0))
		{
			oldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			PlayerPos = transform.position;
		}
		if (Input.GetMouseButton(0))
		{
			Vector2 temp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			Vector2 move = temp - oldPos;
			 
				PlayerPos += move;
			if (PlayerPos.x < MaxX && PlayerPos.x > -MaxX && PlayerPos.y < MaxY-0.5f && PlayerPos.y > -MaxY+1f)
			{
				dragTarget = PlayerPos;
				transform.position = Vector2.Lerp(transform.position, dragTarget, Time.deltaTime * speed);
			}
			 
			oldPos = temp;
		}
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				oldPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				PlayerPos = transform.position;
			}
		}
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				Vector2 temp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				Vector2 move = temp - oldPos;
	
					PlayerPos += move;
				if (PlayerPos.x < MaxX && PlayerPos.x > -MaxX && PlayerPos.y < MaxY-0.5f && PlayerPos.y > -MaxY+0.5f)
				{
					dragTarget = PlayerPos;
					transform.position = Vector2.Lerp(transform.position, dragTarget, Time.deltaTime * speed);
				}
	
				oldPos = temp;
				 
			}
		}
	}
	// Update is called once per frame
	public void Update () {
	    if(!PlayerControl.Ins.IsPlay)
	        return;
	    if(IsWin)
	        return;
	    if(PlayerControl.Ins.IsDie)
	        return;
		if (!GamePlayMng.Ins.IsPause)
		{
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
			    MobileMove();
			}
			else
			{
				PCMove();
			}
		}
	}
	void PCMove()
	{
		// Drag flow, Press hold left button to move the player
		if (Input.GetMouseButtonDown(0) && !EventSystem.current.currentSelectedGameObject)
		{
			_isMove = false;
		    // ModeMove 1 clears the offset, and OnMove then makes it (0, 1) so the player sits one
		    // unit above the pointer. Otherwise the offset keeps the player from jumping to the
		    // pointer, and its z is dropped on storing.
		    if (PlayerPrefs.GetInt("ModeMove", 0) == 1)
		    {
		        distance = Vector2.zero;
		    }
		    else
		    {
		        distance = transform.position - MainCamera.ScreenToWorldPoint(Input.mousePosition);
		    }
		}
		else if (Input.GetMouseButtonUp(0) && !EventSystem.current.currentSelectedGameObject)
		{
			_isMove = false;
			ToPosition = transform.position;
		}
		
		else if (Input.GetMouseButton(0) && !EventSystem.current.currentSelectedGameObject)
		{
		 
			// Only the first held frame after a press computes the offset, so it stays fixed for
			// the rest of the drag.
			if (!_isMove)
			{
				_isMove = true;
			    
			    if (PlayerPrefs.GetInt("ModeMove", 0) == 1)
			    {
			        distance = Vector2.zero;
			    }
			    else
			    {
			        distance = transform.position - MainCamera.ScreenToWorldPoint(Input.mousePosition);
			    }
			}
		}
		// Runs every frame, even with the button up, and OnMove returns at once unless a drag is
		// active.
		OnMove(MainCamera.ScreenToWorldPoint(Input.mousePosition));
	}
	
	private void MobileMove()
	{
		if (Input.touchCount <= 0)
			return;
			
		if(Input.GetTouch(0).phase == TouchPhase.Began)
		{
			if(EventSystem.current.IsPointerOverGameObject(Input.touches[0].fingerId) == false)
				{
					_isMove = true;
				    
				    if (PlayerPrefs.GetInt("ModeMove", 0) == 1)
				    {
				        distance = Vector2.zero;
				    }
				    else
				    {
				        distance = transform.position - MainCamera.ScreenToWorldPoint(Input.GetTouch(0).position); 
				    }
				}
		}
		else if(Input.GetTouch(0).phase == TouchPhase.Moved)
		{
			if(EventSystem.current.IsPointerOverGameObject(Input.touches[0].fingerId) == false)
			{
				// Starts a drag when a touch that began over UI slides off it.
				if (!_isMove)
				{
					_isMove = true;
				    
				    if (PlayerPrefs.GetInt("ModeMove", 0) == 1)
				    {
				        distance = Vector2.zero;
				    }
				    else
				    {
				        distance = transform.position - MainCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
				    }
				}
			}
		}
		else if(Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
		{ 
			// A touch that ends or is cancelled stops the drag, over UI too.
			_isMove = false;
			ToPosition = transform.position;
		}       
		if (_isMove)
		{
			OnMove(MainCamera.ScreenToWorldPoint(Input.GetTouch(0).position));
		}
	}
	void OnStartMove(Vector3 position){
		_isMove = true;
	    distance = transform.position - position;
	}
	void OnMove(Vector2 position){
		if(!_isMove)
			return;
        if (PlayerPrefs.GetInt("ModeMove", 0) == 1)
        {
            distance = Vector2.zero + new Vector2(0, 1);
        }
	    
		ToPosition = position + distance;
        // Limit position move the player
		if (ToPosition.x < MinX)
			ToPosition.x = MinX;
        if (ToPosition.x > MaxX)
			ToPosition.x = MaxX;
        if (ToPosition.y < MinY)
            ToPosition.y = MinY;
        if (ToPosition.y > MaxY)
            ToPosition.y = MaxY;
        // The speed field is overwritten here, and Lerp's t is speed * deltaTime. At 60 fps the
        // player covers about 42% of the remaining gap per frame, or under 2% when stunned.
        if(PlayerControl.Ins.IsStun)
            speed = 1;
        else
            speed = 25;
		transform.position = Vector2.Lerp(transform.position, ToPosition, speed * Time.deltaTime);
	}
	void OnEndMove(){
		_isMove = false;
		ToPosition = transform.position;
	}
	
	public void FlyWin()
	{
        if(!GamePlayMng.Ins.PlayerDie){
            // Random.Range(0, 100) yields 0 to 99, so about 30% of Android wins with an ad ready
            // show it and open the win popup from its callback.
            if (Application.platform == RuntimePlatform.Android){
                
                if(Advertisements.Instance.IsInterstitialAvailable()) {
                    var random = Random.Range(0,100);
                    if(random < 30){
                        Advertisements.Instance.ShowInterstitial(ShowEndWin);
                    }else{
                        ShowEndWin();
                    }
                }else{
                    ShowEndWin();
                }
            }
            else{
                ShowEndWin();
            }
        }
	}
    public void ShowEndWin()
	{
	    PopupManager.Instance.ShowWin();
	}
     
    private void OnDisable()
    {
        transform.position = OldPos;
    }
}
