/*
 * Creates, places and tracks the peep objects of the tower. Each peep is a PeepData record in
 * PlayerData.sPeepDatas plus a spawned prefab in mTmpPeepsObjs. Start respawns every saved peep,
 * then subscribes to TimeManager, so each new day resets every peep's MoveAI task time and each
 * in-game minute may add a visitor. CreatePeepsObjByRoom adds node records and peeps for a freshly
 * built room. A click on any spawned peep opens its info window.
 */
using System.Collections.Generic;
using UnityEngine;

public class PeepsManager : MonoBehaviour
{

    /// <summary>
    /// Spawned peep objects in spawn order; TickOneDay reads a MoveAI from each entry.
    /// </summary>
    public List<GameObject> mTmpPeepsObjs = new List<GameObject>();

    public static PeepsManager Instance;

    /// <summary>
    /// Real time of the latest SpawnPeep call, used to detect spawns less than one second apart.
    /// </summary>
    private float lastSqawnTime;

    private string prefabsPeepsPath = "Prefab/peeps/";

    public Vector3 Station = new Vector3(-1500, 0, 0);

    /// <summary>
    /// Running leftward offset for peeps spawned in a quick burst; reset to zero once a second
    /// passes between spawns.
    /// </summary>
    private Vector3 tmpBornDistance = Vector3.zero;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    private void Start()
    {
        ReLoadPeeps();
        TimeManager.Instance.TickOneDayStartAction += TickOneDay;
        TimeManager.Instance.TickClockChangeAction += TickOneMintue;
    }

    public void ReLoadPeeps()
    {
        foreach (var item in PlayerData.Instance.sPeepDatas)
        {
            var go = SpawnPeep(item);
            mTmpPeepsObjs.Add(go);
        }
    }

    public GameObject SpawnPeep(PeepData peepData, bool isAddInterval = false)
    {
        // Within a burst each spawn moves the offset a further 300 to 499 units left, because int
        // Random.Range(100, 300) gives 100..299 and 200 is added. For example, three quick calls
        // place peeps at Station, then about 400 units left of it, then about 800 left.
        if (Mathf.Abs(Time.realtimeSinceStartup - lastSqawnTime) < 1f)
        { 
            tmpBornDistance -= new Vector3(Random.Range(100, 300) + 200, 0);
        }
        else
        {
            tmpBornDistance = Vector3.zero;
        }
        lastSqawnTime = Time.realtimeSinceStartup;
        // The prefab path is Prefab/peeps/ plus GetPrefabsName, e.g. Prefab/peeps/hotel_male.
        var prefabName = GetPrefabsName(peepData);
        Debug.Log("SpawnPeep name =" + prefabName);
        var prefab = Resources.Load<GameObject>(prefabsPeepsPath + prefabName);
        var go = GameCommon.Instantiate(gameObject, prefab);
        // Only new peeps take the burst offset, while reloaded peeps keep their saved position;
        // the offset is written into peepData itself, so it is saved with it.
        if (isAddInterval)
        {
            peepData.curPostion += tmpBornDistance;
        }
        // Peeps riding the lift keep their exact height; others snap to a floor row of 300 units.
        if (peepData.state != MoveState.Up && peepData.state != MoveState.Down)
        {
            peepData.curPostion = new Vector3(peepData.curPostion.x, GameManager.AlignNumWithUnit(peepData.curPostion.y, 300f));
        }
        go.transform.localPosition = peepData.curPostion;
        // The attached component links the object back to its data record, which OnClickPeople
        // reads.
        var component = go.AddComponent<PeepDataComponet>();
        component.peepData = peepData;
        MoveAI ai = go.GetComponent<MoveAI>();
        UIEventListener.Get(go).onClick = OnClickPeople;
        return go;
    }

    string GetPrefabsName(PeepData peepData)
    {
        // Builds type plus "_female" for gender 0 or "_male" otherwise; a hotel node with gender 1
        // gives "hotel_male".
        var typeName = peepData.bornNode.peepType.ToString();
        return typeName + "_" + (peepData.gender == 0 ? "female" : "male");
    }

    public PeepData CreatePeepsDataConfigByPropsNode(PropsNode propsNode)
    {
        // New peeps start at Station and head for their node's position. Gender is 0 or 1, since
        // the int upper bound is exclusive, and it picks the first-name table; a random last name
        // follows after a space.
        var peepData = new PeepData();
        peepData.bornNode = propsNode;
        peepData.target = propsNode.position;
        peepData.curPostion = Station;
        peepData.gender = Random.Range(0, 2);
        var firstNames = peepData.gender == 0 ? TableManager.Instance.nameFemales : TableManager.Instance.nameMales;
        var nameLast = TableManager.Instance.nameLastname;
        peepData.name = firstNames[Random.Range(0, firstNames.Count)] + " " + nameLast[Random.Range(0, nameLast.Count)];
        return peepData;
    }

    /// <summary>
    /// 通过roomObj刚刚造好的roomObj的点位来造人
    /// </summary>
    /// <param name="roomObj"></param>
  public void CreatePeepsObjByRoom(GameObject roomObj)
    {
        if (roomObj == null)
        {
            Debug.LogError("AddPeepsByRoomProps roomObj == null");
            return;
        }
        var nodeComponent = roomObj.GetComponent<NodeComponet>();
        if (nodeComponent == null)
        {
            Debug.LogError("NodeComponet == null " + roomObj.name);
            return;
        }
        List<NodeInfo> posList = nodeComponent.sNodes;
        var roomData = roomObj.GetComponent<RoomComponet>().roomData;
        // Every node becomes a PropsNode with a fresh ID at the room's local position plus its x
        // offset. Every node is saved in sPropsNodes, whether or not a peep is created for it.
        for (int j = 0; j < posList.Count; j++)
        {
            var nodeInfo = posList[j];
            //生成对应的点位数据
            var propsNode = new PropsNode()
            {
                RoomID = roomData.RoomID,
                positionType = nodeInfo.positionType,
                position = roomObj.transform.localPosition + new Vector3(nodeInfo.offsetX, 0),
                offsetY = nodeInfo.offsetY,
                peepType = nodeInfo.peepType,
                propsNodeID = PlayerData.Instance.CreateUniqueID()
            };
            PlayerData.Instance.sPropsNodes.Add(propsNode);
            // && binds before ||, so a peep is made for every node type except visitor and hotel,
            // and for hotel nodes only at sleep positions; visitor nodes never get a peep here.
            if (propsNode.peepType != PeepType.visitor && propsNode.peepType != PeepType.hotel || (propsNode.peepType == PeepType.hotel && propsNode.positionType == PositionType.sleep))
            {
                var peepData = CreatePeepsDataConfigByPropsNode(propsNode);
                PlayerData.Instance.sPeepDatas.Add(peepData);
                bool isAddInterval = true;
                var go = SpawnPeep(peepData, isAddInterval);
                mTmpPeepsObjs.Add(go);
            }
        }

    }

    public void TickOneDay()
    {
        foreach (var item in mTmpPeepsObjs)
        {
            var ai = item.GetComponent<MoveAI>();
            ai.ResetTaskTime();

        }
    }

    public void TickOneMintue()
    {
        // Visitors arrive only while clock, in minutes since midnight, is strictly between 420
        // (7:00) and 1230 (20:30).
        if (PlayerData.Instance.clock > 7 * 60 && PlayerData.Instance.clock < 1230)
        {
            int hotelRoomCnt = GameManager.Instance.GetHotelRoomCnt();
            if (hotelRoomCnt <= 1)
            {
                hotelRoomCnt = 1;
            }
            // Each minute runs two independent rolls, and a hit on either spawns one visitor.
            // Hotel odds are 250 over the hotel room count, taken as at least 1; for example, 5
            // rooms give a 1 in 50 chance.
            int hotelOdds = 250 / hotelRoomCnt;
            hotelOdds = Mathf.Max(1, hotelOdds);

            // Height odds are integer 600 divided by tower height. Height 3 gives 200, which drops
            // to 133 during the 11:00-13:00 and 17:00-20:00 peaks, so taller towers hit more
            // often.
            int heightOdds = 600 / PlayerData.Instance.height;
            heightOdds = Mathf.Max(1, heightOdds);
            if ((PlayerData.Instance.clock > 11 * 60 && PlayerData.Instance.clock < 13 * 60) || (PlayerData.Instance.clock > 17 * 60 && PlayerData.Instance.clock < 20 * 60))
            {
                heightOdds = (int)(heightOdds / 1.5f);
            }
            heightOdds = Mathf.Max(1, heightOdds);
            if (Random.Range(0, heightOdds) == 0 || Random.Range(0, hotelOdds) == 0)
            {
                var propsNode = GameManager.Instance.GetRandomVistorNode();
                // No visitor spawns when no node comes back.
                if (propsNode != null)
                {
                    var peepData = CreatePeepsDataConfigByPropsNode(propsNode);
                    PlayerData.Instance.sPeepDatas.Add(peepData);
                    bool isAddInterval = true;
                    var go = SpawnPeep(peepData,isAddInterval);
                    mTmpPeepsObjs.Add(go);
                }
            }
        }
    }

    public void OnClickPeople(GameObject go)
    {
        var peepComponent = go.GetComponent<PeepDataComponet>();
        if (peepComponent == null)
        {
            Debug.LogError("PeepDataComponet == null " + go.name);
            return;
        }
        TinyFrameWork.ShowWindowData data = new TinyFrameWork.ShowWindowData();
        data.data = peepComponent.peepData;
        data.obj = go;
        // Any click hides the room info window; the people info window and click voice are skipped
        // while the build UI is shown.
        TinyFrameWork.UIManager.GetInstance().HideWindow(TinyFrameWork.WindowID.WindowID_UIRoomInfo, null);

        if (TinyFrameWork.UIBuildControl.Instance != null && TinyFrameWork.UIBuildControl.Instance.isShown)
        { 
        }
        else
        {
            TinyFrameWork.UIManager.GetInstance().ShowWindow(TinyFrameWork.WindowID.WindowID_UIPeopleInfo, data);
            PlaySoundByClickPerson(peepComponent.peepData);
        }
    }

    private void PlaySoundByClickPerson(PeepData p)
    {
        // Int Range(1, 7) yields 1..6, picking clip suffix _01 to _06 for the peep's gender.
        int rand = UnityEngine.Random.Range(1, 7);
        if (p.gender == 0)
        {
            SoundManager.Instance.PlaySound("VO_Female02_Click_0" + rand);
        }
        else
        {
            SoundManager.Instance.PlaySound("VO_Male02_Click_0" + rand);
        }
    }
}
