/*
 * Moves each character in a multi-floor building and keeps its saved state and sprite in step with
 * that movement. MoveAI works out a movement state each frame from the current position and the
 * target, then moves by that state. A peep on another floor walks to the lift column, waits, rides
 * up or down, and then walks on to the target. On arrival it settles on the nearest props node, or
 * heads back to the station. The same file holds the data containers MoveAI reads and writes, a
 * strip-scrolling walk animation, a native purchase bridge, an event dispatcher singleton and two
 * scene-loading helpers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Each unpaused frame this re-evaluates the movement state, moves the peep, now and then swaps in
/// an idle animation, and ticks its AITask. Every wrapper property reads and writes through
/// mPeepData, so movement state lives in the shared PeepData rather than on this component.
/// </summary>
public class MoveAI : MonoBehaviour
{
    /// <summary>
    /// Filled in Start from the PeepDataComponet on the same GameObject. Every wrapper property
    /// below logs an error when this is null.
    /// </summary>
    public PeepData mPeepData;

    /// <summary>
    /// The setter copies the position into mPeepData.curPostion, which other peeps read in
    /// ChangeState when they check whether a node is already occupied.
    /// </summary>
    public Vector3 LocalPosition
    {
        get
        {
            return transform.localPosition;
        }
        set
        {
            transform.localPosition = value;
            if (mPeepData != null)
            {
                mPeepData.curPostion = value;
            }
            else
            {
                Debug.LogError("LocalPosition MoveAI mPeepData == null");
            }
        }
    }
    public MoveState state
    {
        get
        {
            if (mPeepData == null)
            {
                Debug.LogError("state get MoveAI mPeepData == null");
            }
            return mPeepData.state;
        }
        set
        {
            if (mPeepData == null)
            {
                Debug.LogError("state set MoveAI mPeepData == null");
            }
            mPeepData.state = value;
        }
    }
    public PropsNode bornNode
    {
        get
        {
            if (mPeepData == null)
            {
                Debug.LogError("bornNode get MoveAI mPeepData == null");
            }
            return mPeepData.bornNode;
        }
        set
        {
            if (mPeepData == null)
            {
                Debug.LogError("bornNode set MoveAI mPeepData == null");
            }
            mPeepData.bornNode = value;
        }
    }
    /// <summary>
    /// Set by SetTartget, or reset to the station when an arrival finds no props node.
    /// </summary>
    Vector3 target
    {
        get
        {
            if (mPeepData == null)
            {
                Debug.LogError("target get MoveAI mPeepData == null");
            }
            return mPeepData.target;
        }
        set
        {
            if (mPeepData == null)
            {
                Debug.LogError("target set MoveAI mPeepData == null");
            }
            mPeepData.target = value;
        }
    }

    public string CurImage
    {
        get
        {
            if (mPeepData == null)
            {
                Debug.LogError("CurImage get MoveAI mPeepData == null");
            }
            return mPeepData.CurImage;
        }
        set
        {
            if (mPeepData == null)
            {
                Debug.LogError("CurImage set MoveAI mPeepData == null");
            }
            mPeepData.CurImage = value;
        }
    }
    public PositionType curPositionType
    {
        get
        {
            if (mPeepData == null)
            {
                Debug.LogError("curPositionType get MoveAI mPeepData == null");
            }
            return mPeepData.curPositionType;
        }
        set
        {
            if (mPeepData == null)
            {
                Debug.LogError("curPositionType set MoveAI mPeepData == null");
            }
            mPeepData.curPositionType = value;
        }
    }
    /// <summary>
    /// Speed is horizontal units per second, and vertical movement uses five times this. MIN is the
    /// tolerance used for arrival, same-floor and lift-column checks. LiftX is the x coordinate of
    /// the lift shaft.
    /// </summary>
    float Speed = 140f;
    static float MIN = 10;
    static float LiftX = 180;

    /// <summary>
    /// Seconds a peep waits at the lift before boarding. curWaitTime counts toward this value.
    /// </summary>
    float WaitLiftTime = 2;

    private string[] standAnimations = new string[] {PeepsAction.StandBack
                                                    ,PeepsAction.StandFront
                                                    ,PeepsAction.StandSide
                                                    ,PeepsAction.StandMachine
                                                    ,PeepsAction.StandFrontUpset
                                                    ,PeepsAction.StandFrontMachine};

    GameObject imageObj;
    /// <summary>
    /// imageObj's children are one object per animation, named after the PeepsAction strings.
    /// SetPeepsImage switches between them, so this lookup must happen before any image change.
    /// </summary>
    void Awake()
    {
        imageObj = GameCommon.FindObject(gameObject, "image");
    }

    private float curWaitTime;
    /// <summary>
    /// True only during the first Update. It forces a reset of state and image, and widens the
    /// arrival tolerance from 10 to 100 in SwichMoveState.
    /// </summary>
    bool IsFirstLoaded = true;

    /// <summary>
    /// Chooses the behaviour task from bornNode.peepType: visitor gives AIVisitor, hotel gives
    /// AIHotelTask, and any other type gives AIOfficeTask.
    /// </summary>
    void Start()
    {
        var dataComponent = gameObject.GetComponent<PeepDataComponet>();
        if (dataComponent != null)
        {
            mPeepData = dataComponent.peepData;
        }
        if (mPeepData == null)
        {
            Debug.LogError(" MoveAI mPeepData == null");
        }
        if (mPeepData.bornNode.peepType==PeepType.visitor)
        {
            aiTask = new AIVisitor(this);
        }
        else if (mPeepData.bornNode.peepType == PeepType.hotel)
        {
            aiTask=new AIHotelTask(this);
        }
        else
        {
            aiTask =  new AIOfficeTask(this);
        }
    }

    private float tickRandomAnimationTime = 0;
    private AITask aiTask;
    // Update is called once per frame.
    void Update()
    {
        if (TimeManager.Instance.isPause)
        {
            return;
        }
        // Resetting state to Nothing means loaded data cannot leave the peep frozen in Arrive.
        // Resetting CurImage to None means the next SetPeepsImage call is not skipped as a
        // duplicate.
        if (IsFirstLoaded)
        {
            state = MoveState.Nothing;
            CurImage = PeepsAction.None;   
        }
        // Once state is Arrive no movement happens until something else changes state, for example
        // SetTartget setting Nothing.
        if (state != MoveState.Arrive)
        {
            SwichMoveState();
            DoMove();
        }
        tickRandomAnimationTime += Time.deltaTime;
        if (tickRandomAnimationTime > randomAnimationTime)
        {
            tickRandomAnimationTime = 0;
            // Next idle swap comes after 5 plus Range(0,15), that is 5 to 19 whole seconds,
            // because the integer Range excludes its maximum. The first interval is the 10 set in
            // the randomAnimationTime field.
            randomAnimationTime = 5 +UnityEngine.Random.Range(0,15);
            RandomAnimation();
        }

        if (aiTask!=null)
        {
            aiTask.Update();
        }
        IsFirstLoaded = false;
    }

    float randomAnimationTime = 10;
    /// <summary>
    /// Snaps y to the 300-unit floor grid, sets the target and evaluates once. The state is then
    /// forced to Nothing so the next Update decides the movement afresh.
    /// </summary>
    public void SetTartget(Vector3 postion)
    {
        LocalPosition = new Vector3(LocalPosition.x, GameManager.AlignNumWithUnit(LocalPosition.y, 300f), 0);
        target = postion;
        SwichMoveState();
        state = MoveState.Nothing;
    }

    /// <summary>
    /// Checks run in this order: arrival, then same floor (walk straight toward the target), then
    /// standing at the lift column (wait, board or ride), and otherwise walk toward the lift
    /// column. ChangeState runs only when the result differs from the previous state.
    /// </summary>
    public void SwichMoveState()
    {
        MoveState oldState = state;
        // For example, a distance of 8 counts as arrived. On the first frame a distance of 60 also
        // counts, because of the wider 100 tolerance.
        if (Vector3.Distance(LocalPosition, target) < MIN || (IsFirstLoaded && Vector3.Distance(LocalPosition,target) < 100))
        {
            state = MoveState.Arrive;
            if (state != oldState)
            {
                ChangeState(oldState, state);
            }
            return;
        }
        // Same floor means the y values differ by less than 10; for example y=600 with target
        // y=605 walks horizontally. This check also ends a lift ride, and the resulting Up/Down to
        // Left/Right change snaps the peep onto the floor.
        if (Mathf.Abs(LocalPosition.y - target.y) < MIN)
        {
            if (LocalPosition.x > target.x)
            {
                state = MoveState.Left;
            }
            else state = MoveState.Right;

        }
        else if (Mathf.Abs(LocalPosition.x - LiftX) < MIN)
        {
            // At the lift column on another floor. While waiting, each call adds deltaTime: before
            // 1 second the peep faces back, from 1 to 2 seconds it faces front, and after 2
            // seconds it boards.
            if (state == MoveState.WaitLift)
            {
                curWaitTime += Time.deltaTime;
                if (curWaitTime > WaitLiftTime)
                {
                    state = MoveState.InLift;
                }
                else if(curWaitTime >WaitLiftTime/2)
                {
                    SetPeepsImage(PeepsAction.StandFront);
                }
                else
                {
                    SetPeepsImage(PeepsAction.StandBack);
                }
            }
            else if (state != MoveState.Up && state != MoveState.Down && state != MoveState.InLift)
            {
                // Arriving at the lift from a walk starts the wait. x is set to 189 when the peep
                // came moving Right and to 171 when it came moving Left, both inside the 10-unit
                // lift window.
                state = MoveState.WaitLift;
                curWaitTime = 0;
                SetPeepsImage(PeepsAction.StandBack);
                transform.localScale = Vector3.one;
                if (oldState == MoveState.Right)
                {
                    LocalPosition  = new Vector3(LiftX +0.9f * MIN ,LocalPosition.y,0 );
                }
                else if (oldState == MoveState.Left)
                {
                    LocalPosition = new Vector3(LiftX - 0.9f * MIN, LocalPosition.y, 0);
                }
              
            }
            else if (target.y > LocalPosition.y)
            {
                // From WaitLift's successor InLift, or while already riding, the direction follows
                // target y on every call.
                state = MoveState.Up;
            }
            else
            {
                state = MoveState.Down;
            }
        }
        else if (LiftX > LocalPosition.x)
        {
            // On another floor and away from the lift column, so the peep walks toward x=180.
            state = MoveState.Right;
        }
        else if (LiftX < LocalPosition.x)
        {
            state = MoveState.Left;
        }
        else
        {
            Debug.LogError("unkown state locP="+LocalPosition + "  target="+target);
        }

        if (state != oldState)
        {
            ChangeState(oldState, state);
        }
    }

    /// <summary>
    /// Applies the side effects of a state change: the shown image, the horizontal mirroring
    /// through localScale, the lift door animation and the arrival handling.
    /// </summary>
    public void ChangeState(MoveState from, MoveState to)
    {
        if (to == MoveState.Up || to == MoveState.Down)
        {
            SetPeepsImage(PeepsAction.None);
        }
        else if (to == MoveState.Left)
        {
            if (from == MoveState.Up|| from == MoveState.Down)
            {
                // Floor index is (y+50)/300, truncated; for example y=598 gives 648/300, which is
                // floor 2. Vertical steps of 700 units per second times deltaTime rarely land
                // exactly on a floor, so y is snapped to the 300 grid.
                int floor = (int)((LocalPosition.y + 50) / 300f);
                BuildManager.Instance.OpenLiftAnimation(floor);
                LocalPosition = new Vector3(LocalPosition.x,GameManager.AlignNumWithUnit(LocalPosition.y, 300f),0);
                
            }
            SetPeepsImage(PeepsAction.Walk);
            // Left uses the unmirrored scale and Right mirrors x by -1. SwichMoveState's lift wait
            // also resets the scale to 1.
            gameObject.transform.localScale = Vector3.one;
        }
        else if (to == MoveState.Right)
        {
            if (from == MoveState.Up || from == MoveState.Down)
            {
                int floor = (int)((LocalPosition.y + 50) / 300f);
                BuildManager.Instance.OpenLiftAnimation(floor);
                LocalPosition = new Vector3(LocalPosition.x, GameManager.AlignNumWithUnit(LocalPosition.y, 300f), 0);
            }
            SetPeepsImage(PeepsAction.Walk);
            gameObject.transform.localScale = new Vector3(-1, 1, 1);
          
        }
        else if (to == MoveState.WaitLift)
        {
            // Entering the wait opens the lift on the peep's current floor, using the same floor
            // formula as above.
            int floor = (int)((LocalPosition.y+50) / 300f);
            BuildManager.Instance.OpenLiftAnimation(floor);
        }
        else if (to == MoveState.InLift)
        {
            SetPeepsImage(PeepsAction.None);
        
            
        }
        else if (to == MoveState.Arrive)
        {
            // Snaps exactly onto the target, then takes the nearest props node as the place to
            // settle.
            LocalPosition = target;
            if (GameManager.Instance == null)
            {
                Debug.Log("GameManager.Instance == null");
                return;
            }
            PropsNode p = GameManager.Instance.GetNearPropsNodeTarget(LocalPosition);
            if (p!=null)
            {
                // The node counts as taken if any other peep already in Arrive stands within 10
                // units of its position.
                bool diffPeople = false;
                foreach (var pd in  PlayerData.Instance.sPeepDatas)
                {
                    if(pd==mPeepData){
                        continue;
                    }
                    
                    if(pd.state == MoveState.Arrive && Vector3.Distance(p.position,pd.curPostion) < 10){
                        diffPeople = true;
                        break;
                    }
                }
                
                // A taken visitor node still accepts the peep. It sits front one time in three and
                // otherwise stands front, and it is pushed 11 to 69 units left or right so it does
                // not overlap. A free node uses its own positionType and offsetY.
                if(diffPeople && p.peepType == PeepType.visitor){
                    curPositionType =  UnityEngine.Random.Range(0,3) == 0 ? PositionType.sit_front : PositionType.stand_front;
                    if(UnityEngine.Random.Range(0,2) == 0 ){
                        LocalPosition += new Vector3(UnityEngine.Random.Range(11,70), 0 , 0);
                    }else{
                        LocalPosition += new Vector3(-UnityEngine.Random.Range(11,70), 0 , 0);
                    }
                    SetPeepsImageByPostionType(curPositionType);
                    Debug.Log("Have Person");
                }else{
                    curPositionType = p.positionType;
                    LocalPosition += new Vector3(0,p.offsetY, 0);
                    SetPeepsImageByPostionType(curPositionType);
                }
               
                if (p.peepType == PeepType.visitor)
                {
                    // A visitor pays Config.visitorCost into the first room with the node's
                    // RoomID, but only while that room's time is 0. The same amount is added to
                    // cash and the room info UI is refreshed.
                    foreach (var roomData in PlayerData.Instance.sRoomDatas)
                    {
                        if (roomData.RoomID == p.RoomID)
                        {
                            if (roomData.time == 0)
                            {
                                roomData.other += Config.visitorCost;
                                GameManager.Instance.AddCash(Config.visitorCost, false);
                                TinyFrameWork.UIRoomInfo.RefreshUIRoomInfo();
                            }
                            break;
                        }
                    }
                }
                
            }
            else{
                Debug.Log("moveAI arrive propsNode == null " + target);
                // Without a node, a peep within 20 units of the station is hidden. If its bornNode
                // is a visitor node, it is removed from the saved peep list and the temporary
                // object list, then destroyed.
                if (Vector3.Distance(LocalPosition, PeepsManager.Instance.Station)<20f)
                {
                   // "null" bypasses the same-image check in SetPeepsImage, so every child whose
                   // name is not "null" is deactivated.
                   SetPeepsImage("null");
                   curPositionType = PositionType.None;
                    
                    if (bornNode.peepType == PeepType.visitor)
                    {
                        PlayerData.Instance.sPeepDatas.Remove(gameObject.GetComponent<PeepDataComponet>().peepData);
                        PeepsManager.Instance.mTmpPeepsObjs.Remove(gameObject);
                        UnityEngine.Object.Destroy(gameObject);
                    }
                }
                else
                {
                    // Sends the peep to the station and marks its bornNode as a visitor node
                    // there, so reaching the station later takes the removal branch above.
                    target = PeepsManager.Instance.Station;
                    state = MoveState.Nothing;
                    bornNode.peepType = PeepType.visitor;
                    bornNode.position = PeepsManager.Instance.Station;
                }
            }
        }


    }

    void ArrangeImageLeftOrRight()
    {
        if (state.ToString().Contains("right"))
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Enum names containing "right" (stand_right and sit_right) are mirrored. Left and right
    /// variants then share the side images, and None leaves the image unchanged.
    /// </summary>
    public void SetPeepsImageByPostionType(PositionType type)
    {
        Debug.Log("SetPeepsImageByPostionType"+type);
        if (type.ToString().Contains("right"))
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            transform.localScale = Vector3.one;
        }
        switch (type)
        {
            case PositionType.stand_front:
                 SetPeepsImage(PeepsAction.StandFront);
                break;
            case PositionType.stand_back:
                SetPeepsImage(PeepsAction.StandBack);
                break;
            case PositionType.sit_front:
                SetPeepsImage(PeepsAction.SitFront);
                break;
            case PositionType.sit_back:
                SetPeepsImage(PeepsAction.SitBack);
                break;
            case PositionType.stand_left:
            case PositionType.stand_right:
                SetPeepsImage(PeepsAction.StandSide);
                break;
            case PositionType.sit_left:
            case PositionType.sit_right:
                SetPeepsImage(PeepsAction.Sit);
                break;
            case PositionType.sleep:
                 SetPeepsImage(PeepsAction.Sleep);
                 break;
            case  PositionType.None:
                break;
        }
    }

    /// <summary>
    /// Skips the work when the name is already shown, except for "null". Otherwise it activates
    /// only the child whose name equals the argument, so a name with no matching child hides all of
    /// them.
    /// </summary>
    public void SetPeepsImage(string name)
    {
        if (string.Equals(name, CurImage) && name!="null")
        {
            return;
        }
        CurImage = name;
        int cnt = imageObj.transform.childCount;
        for (int i = 0; i < cnt; i++)
        {
            var child = imageObj.transform.GetChild(i).gameObject;
            child.SetActive(string.Equals(name, child.name));
        }
    }

	/// <summary>
	/// Nothing, WaitLift and InLift do not move. At 60 frames per second a step is about 2.33 units
	/// horizontally and about 11.67 units vertically.
	/// </summary>
	public void DoMove ()
    {
		switch (state) {
		case MoveState.Arrive:
			break;
		case MoveState.Left: 
				LocalPosition += Vector3.left * Speed * Time.deltaTime;
			break;
		case MoveState.Right: 
				LocalPosition += Vector3.right * Speed * Time.deltaTime;
            
			break;
		case MoveState.Up:
				LocalPosition += Vector3.up * Speed*Time.deltaTime*5;
			break;
		case MoveState.Down:
				LocalPosition += Vector3.down * Speed*Time.deltaTime*5;
			break;
		}
	}

    /// <summary>
    /// Idle variation happens only after arrival, drawing from a pool that matches the position
    /// type.
    /// </summary>
    public void RandomAnimation()
    {
        if ( state != MoveState.Arrive)
        {
            return;
        }
        switch (curPositionType)
        {
            case PositionType.stand_front:
                pickRandomAnimation(PeepsAction.StandFront, 
                                    PeepsAction.StandFrontUpset, 
                                    PeepsAction.StandFrontMachine);
                break;
            case PositionType.stand_back:
                pickRandomAnimation(PeepsAction.StandBack);
                break;
            case PositionType.sit_front:
                pickRandomAnimation(PeepsAction.SitFront, 
                                    PeepsAction.SitQuarterTV, 
                                    PeepsAction.SitQuarterBook, 
                                    PeepsAction.SitQuarterPhone, 
                                    PeepsAction.SitQuarterNewspaper);
                break;
            case PositionType.sit_back:
                pickRandomAnimation(PeepsAction.SitBack);
                break;
            case PositionType.stand_left:
            case PositionType.stand_right:
                pickRandomAnimation(PeepsAction.StandSide, 
                                    PeepsAction.StandMachine );
                break;
            case PositionType.sit_left:
            case PositionType.sit_right:
                pickRandomAnimation(PeepsAction.Sit, 
                                    PeepsAction.SitSidePhone, 
                                    PeepsAction.SitSideComputer,
                                    PeepsAction.SitSideNewspaper,
                                    PeepsAction.SitSidePaperwork);
                break;
            case PositionType.None:
                break;
        }
    }
    void pickRandomAnimation(params string[] anim){
        int cnt = anim.Length;
        // rand falls in [0, 2n), and values of n or more fall back to the first entry. With 3
        // entries, rand 0, 3, 4 or 5 picks the first, so it wins 4 times in 6 and each other entry
        // wins 1 time in 6.
        int rand = UnityEngine.Random.Range(0,anim.Length*2);
        if(rand >= cnt){
            rand = 0;
        }
        SetPeepsImage(anim[rand]);
    }

    /// <summary>
    /// aiTask is created in Start, so before then this call does nothing.
    /// </summary>
    public void ResetTaskTime()
    {
        if (aiTask!=null)
        {
            aiTask.Reset();
        }
    }
}

/// <summary>
/// These values must equal the names of the child objects under "image", because SetPeepsImage
/// matches by name.
/// </summary>
public class PeepsAction
{
    public static string  StandFront = "stand_front";
    public static string  StandFrontUpset = "stand_front_upset";
    public static string  StandFrontMachine = "stand_front_machine";
    public static string  StandBack = "stand_back";
    public static string  SitBack = "sit_back";
    public static string  SitFront = "sit_front";
    public static string  Sit = "sit";
    public static string  SitQuarterBook = "sit_quarter_book";
    public static string  SitQuarterNewspaper = "sit_quarter_newspaper";
    public static string  SitQuarterPhone = "sit_quarter_phone";
    public static string  SitQuarterTV = "sit_quarter_tv";
    public static string  SitSideComputer = "sit_side_computer";
    public static string  SitSideNewspaper = "sit_side_newspaper";
    public static string  SitSidePaperwork = "sit_side_paperwork";
    public static string  SitSidePhone = "sit_side_phone";
    public static string  StandSide = "stand_side";
    public static string  StandMachine = "stand_side_machine";
    public static string  Walk = "walk";
    public static string  Sleep = "sleep";
    public static string  None = "none";
}

/// <summary>
/// Scrolls the "split" sprite left by one panel width every 0.08 seconds, giving frame-by-frame
/// animation from a single strip.
/// </summary>
public class WalkSplitAnimation : MonoBehaviour {

    private GameObject splitImage ;
    private float splitWidth ;
    private float imageWidth;
    float Diff = 0.08f;
    private float time ;
    private int cnt ;
    private Vector3 position = Vector3.zero;
    // Use this for initialization
    void Start () {

        splitImage = GameCommon.FindObject(gameObject,"split");
        // Widths are read once in Start, so later resizing of the sprite or panel is not picked
        // up.
        imageWidth = splitImage.GetComponent<UISprite>().width;
        splitWidth = GetComponent<UIPanel>().GetViewSize().x;
        

    }
	
	// Update is called once per frame
	void Update () {
        if (TimeManager.Instance.isPause)
        {
            return;
        }
        time += Time.deltaTime;
        
        if (time > Diff)
        {
            cnt++;
            // Subtracting Diff keeps any leftover time, but each Update advances at most one
            // frame.
            time -= Diff;
            float w = cnt *splitWidth;
            // For example, with a panel 100 wide and an image 800 wide, the offsets go 100 through
            // 700, and at count 8 the offset 800 is at least 790, so it wraps to 0.
            if (w >= imageWidth-10)
            {
                w = 0;
                cnt = 0; 
            }
            position.x = -w;
            splitImage.transform.localPosition = position;
        }
	}
}
/// <summary>
/// 每层都有几个固定的图片可以摆放  根据不同房间分配他们固定的预设节点
/// </summary>
[Serializable]
public class NodeInfo
{
    public PositionType positionType;
    public PeepType peepType;
    public float offsetX;
    public float offsetY;
}
public class NodeComponet : MonoBehaviour
{
    public List<NodeInfo> sNodes = new List<NodeInfo>();
}

/// <summary>
/// Serializable per-peep state that MoveAI reads and writes through its wrapper properties. It
/// defaults to state Nothing, image none and position type None.
/// </summary>
[Serializable]
public class PeepData
{
    public string name;
    public int gender;
    public PropsNode bornNode;
    public Vector3 curPostion;
    public Vector3 target;
    public MoveState state = MoveState.Nothing;
    public string CurImage = PeepsAction.None;
    public PositionType curPositionType = PositionType.None;
}

public class PeepDataComponet : MonoBehaviour
{
    public PeepData peepData;
}

/// <summary>
/// On arrival, position is compared with other peeps and offsetY is added to the peep's y. peepType
/// selects the AITask and decides whether the visitor fee is charged.
/// </summary>
[Serializable]
public class PropsNode
{
    public int RoomID;
    public PositionType positionType;
    public Vector3 position;
    public float offsetY;
    public PeepType peepType;
    public int propsNodeID;
}
/// <summary>
/// Native purchase callbacks reach these methods by name on the GameObject called "AppStore";
/// BuyItem passes that object name and "BuySuccess" to BuySomething.
/// </summary>
public class AppStore : MonoBehaviour
{

    public static AppStore instance;


    /// <summary>
    /// Declared with "__Internal", so these resolve against native code linked into the player
    /// binary rather than a separate library.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("__Internal")]
    extern public static bool CanPurchase();

    [System.Runtime.InteropServices.DllImport("__Internal")]
    extern public static void BuySomething(string PID, string ObjName, string FunName, string ValName);

    [System.Runtime.InteropServices.DllImport("__Internal")]
    extern public static void RestoreBuy();

    void Awake()
    {
        instance = this;
    }

    void GoOn()
    {
    }

    void GoOnSuccess()
    {

    }

    /// <summary>
    /// Treated exactly like a failure.
    /// </summary>
    void GoOnCrack(string msg)
    {
        GoOnFail(msg);
    }

    void GoOnFail(string msg)
    {
		TinyFrameWork.UIMessageToast.ShowToast(TableManager.GetString("buyfail")+" "+msg);
    }

	/// <summary>
	/// Credits the restored item through BuySuccess and then shows a second success toast.
	/// </summary>
	void GoOnRestore(string msg)
	{
		BuySuccess(msg);
		TinyFrameWork.UIMessageToast.ShowToast(TableManager.GetString("buysuccess")+" "+msg);
	}

    void ShowProduct(string msg)
    {
        Debug.Log("ShowProduct " + msg);
    }

    void CheckNet()
    {
    }

    void BuySuccess(string msg)
    {
		Debug.Log("buySuccess msg "+msg);

		TinyFrameWork.UIMessageToast.ShowToast(TableManager.GetString("buysuccess")+" "+msg);

        // Takes the diamond count from the product id, so "diamond250" gives 250. If parsing
        // fails, the count stays 0.
        string str = msg.Replace("diamond", string.Empty);
        int diamond = 0;
        int.TryParse(str,out diamond);
        GameManager.Instance.AddDiamond(diamond);

		Debug.Log("buy success diamond " + diamond);
    }

    /// <summary>
    /// "buy1", "buy2" and "buy3" choose larger packs, and any other message buys "diamond60". The
    /// product id is also passed as the callback value, so BuySuccess receives it.
    /// </summary>
    public static void BuyItem(string msg)
    {
        string pid = "diamond60";
        if (msg == "buy1")
            pid = "diamond250";
        else if (msg == "buy2")
            pid = "diamond500";
        else if (msg == "buy3")
            pid = "diamond6480";

        if (AppStore.CanPurchase())
        {
            AppStore.BuySomething(pid, "AppStore", "BuySuccess", pid);
        }
        else
        {
            TinyFrameWork.UIMessageToast.ShowToast("Permission denied");
        }
    }
}

namespace TinyFrameWork
{
	/// <summary>
	/// Created on first access. It holds two separate EventManagers, and listeners on one do not
	/// see events raised on the other; the private setters ignore assignment.
	/// </summary>
	public class EventDispatcher
	{
		private static EventDispatcher instance;

		public static EventDispatcher GetInstance ()
		{
			if (instance == null) {
				instance = new EventDispatcher ();
			}

			return instance;
		}

		private EventManager eventCommonManager = new EventManager ();
		public EventManager MainEventManager {
			get{ return eventCommonManager;}
			private set{ }
		}

		private EventManager eventBattleManager = new EventManager ();
		public EventManager BattleEventManager {
			get{ return eventBattleManager;}
			private set{ }
		}
	}

	/// <summary>
	/// Event name keys shared by senders and listeners of the event managers.
	/// </summary>
	public class EventSystemDefine
	{
		public const string EventTestUserInput = "event_test_user_input";
		public const string EventCommonCoinChange = "event_coin_change";
		public const string EventCommonDiamondChange = "event_diamond_change";
		public const string EventNetUpdateMailContent = "event_update_mail_content";

		public const string EventPlayerHitByAI = "event_match_hitby_ai";
	}

}

public class Loading : MonoBehaviour
{
	
    
    // Use this for initialization
    void Start ()
    {
        // The coroutine yields once after starting the async load of "Main". It does not wait for
        // the load to finish.
        StartCoroutine(LoadingMain());
    }

    private IEnumerator LoadingMain()
    {
        SceneManager.LoadSceneAsync("Main");
        yield return null;
    }
}

namespace TinyFrameWork
{
	public class GameMonoHelper : MonoBehaviour
    {
		private static GameMonoHelper instance;

		/// <summary>
		/// Returns null until some instance's Awake has run; the latest Awake wins.
		/// </summary>
		public static GameMonoHelper GetInstance ()
        {
			return instance;
		}

		void Awake ()
        {
			instance = this;
		}

        AsyncOperation op;
        public void LoadGameScene(string strSceneName, System.Action callBack)
        {
            StartCoroutine(_LoadGameScene(strSceneName, callBack));
        }
        /// <summary>
        /// Polls the async load each frame until it is done, then runs the callback. After that it
        /// clears the bit for the "UI" layer from the main camera's culling mask, which requires a
        /// main camera in the loaded scene.
        /// </summary>
        IEnumerator _LoadGameScene(string strSceneName, System.Action callBack)
        {
            op = Application.LoadLevelAsync(strSceneName);

            while (!op.isDone)
            {
                yield return 0;
            }

            if (callBack != null)
            {
                callBack();
            }
            Camera.main.cullingMask = Camera.main.cullingMask & ~(1 << LayerMask.NameToLayer("UI"));
        }
    }

}
