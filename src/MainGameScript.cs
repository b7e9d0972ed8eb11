/*
 * Drives the hospital hall: patients arrive by elevator, wait on sits, move to ward beds and, when
 * tapped in bed, launch their mini game. Start registers this object as an external touch listener
 * on the hall's interactive objects, and OnTouchRelease routes each tap by its source.
 * TryToAddNewAnimal reschedules itself every 3 seconds and puts new patients into the elevator,
 * and a door tap seats the waiting one. The static animal and game-type pools outlive scene
 * reloads and are refilled only on first entry or when emptied. Placement changes are saved
 * through DataPersistence.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class MainGameScript : MonoBehaviour
{

    public enum MainGameState
    {
        Splash, Option, Free, UserFingerDragScene, InSceneMiniGame, DragPatient, PlayMiniGame
    }

    private const float patientDistance = .5f;


    public MainGameState state = MainGameState.Free; //遊戲狀態
    /// <summary>
    /// Holds one GameObject per patient; a patient moved to a ward is swapped for its ward prefab
    /// in this list.
    /// </summary>
    public List<GameObject> allAnimals; //這次遊戲中會出現的patient
    public Vector3 animalDefaultPosition = new Vector3(-.19f, -.3f, -25); //elevator上的animal位置
    private GameObject touchedAnimal;
    public BuildingScrollBehaviour bsb;
    private DataPersistence ds;
    public wardScript[] allWard; //整個遊戲中所有的ward
    private sitScript[] allSits; // 整個遊戲中所有的 sit
    private Vector3 patientOriginalPlace;
    private GameObject door; //建築物門
    private Transform billboard;
    private Transform suitCase;
    public GameObject musicPrefab;
    public GameObject FPSPrefab;
    private elevatorBehaviour elevator;
    private AnimalSounds animalSounds;
    /// <summary>
    /// Set by startGame and never cleared in this class, so this instance ignores every later
    /// release once a mini game is launched.
    /// </summary>
    private bool ignoreTouch = false; //有外界touch事件 

    /// <summary>
    /// Static, so the remaining entries survive the scene being reloaded after a mini game; see
    /// firstTime.
    /// </summary>
    private static List<patientScript.GameType> playList; // 可能出現的遊戲類型 隨機出現
    private static List<MiniGameAnimal> animalList; // 可能出現的動物 隨機出現

    private void OnEnable()
    {
    }


    //for override level during testing
    private static int levelOverride = 0;
    public static void setOverrideLevel(int i)
    {
        levelOverride = i;
    }

    /// <summary>
    /// Static, so only the first Start in a run scrolls to the stair and refills both pools; later
    /// entries keep the pools as they were left.
    /// </summary>
    static bool firstTime = true; //是否是第一次進來此遊戲場景
    // Use this for initialization
    void Start()
    {
        Input.multiTouchEnabled = false;

        //music
        MusicScript ms = FindObjectOfType(typeof(MusicScript)) as MusicScript;
        // Reuses a MusicScript left from an earlier scene, since that object persists across
        // loads, and only instantiates the prefab when none exists.
        if (ms == null)
        {
            ms = (Instantiate(musicPrefab) as GameObject).GetComponent<MusicScript>();
        }
        ms.playMainMusic();

        //gravity
        Physics.gravity = new Vector3(0, -4.0f, 0);

        //default state
        state = MainGameState.Free;
        allAnimals = new List<GameObject>();
        allWard = (wardScript[])FindObjectsOfType(typeof(wardScript));
        allSits = (sitScript[])FindObjectsOfType(typeof(sitScript));
        bsb = (BuildingScrollBehaviour)FindObjectOfType(typeof(BuildingScrollBehaviour));

		               


        // OnTouchRelease tells these objects apart by comparing t.source against the stored door,
        // billboard and suitcase transforms, or by looking for each behaviour component.
        door = transform.root.Find("hall/door").gameObject;
        door.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(this.gameObject);

        billboard = transform.Find("hall/billboard");
        billboard.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(this.gameObject);


        suitCase = transform.Find("hall/suitcase");
        suitCase.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(this.gameObject);

        elevator = GetComponentInChildren<elevatorBehaviour>();
        animalSounds = FindObjectOfType(typeof(AnimalSounds)) as AnimalSounds;


        radioBehaviour[] allRadios = GetComponentsInChildren<radioBehaviour>();
        foreach (radioBehaviour rb in allRadios)
        {
            rb.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(this.gameObject);
        }

        flowerSetBehaviour[] allFlowers = GetComponentsInChildren<flowerSetBehaviour>();
        foreach (flowerSetBehaviour f in allFlowers)
        {
            f.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(this.gameObject);
        }

        windowGlassBehaviour[] allGlasses = GetComponentsInChildren<windowGlassBehaviour>();
        foreach (windowGlassBehaviour f in allGlasses)
        {
            f.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(this.gameObject);
        }

        drPandaBehaviour db = GetComponentInChildren<drPandaBehaviour>();
        db.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(this.gameObject);
        
        DataPersistence.LoadData();

        if (firstTime)
        {
            firstTime = false;
            bsb.GoToStair(0, 2); //除了第一次進來都 不會滾動了
			resetPlayList();
			resetAnimalList();

			// mini game 0000 結束遊戲返回  主遊戲 會到這裡
			// Trash中 動物離開時會到這裡  主遊戲=>minigame XXXX =>離開時在這裡
        }
        // The first arrival check runs 3 seconds after Start, and TryToAddNewAnimal keeps
        // rescheduling itself from then on.
        Invoke("TryToAddNewAnimal", 3);

    }

    /// <summary>
    /// Refills the pool with every MiniGameAnimal value, then drops each animal already carried by
    /// a patientScript in the scene, so two patients never share an animal; e.g. values A, B, C
    /// with a B patient present leave A, C.
    /// </summary>
    void resetAnimalList() {
        MiniGameAnimal[] allAnimals = (MiniGameAnimal[])Enum.GetValues(typeof(MiniGameAnimal));
        animalList = new List<MiniGameAnimal>(allAnimals);

		// 已分配的動物不再出現
		patientScript[] pss = FindObjectsOfType(typeof(patientScript)) as patientScript[];
		foreach(patientScript ps in pss){
			if(animalList.Contains(ps.animalType)){
				Debug.Log("patientscript GO:"+ps.gameObject);
				Debug.Log(ps.animalType+" was already assigned");
				animalList.Remove(ps.animalType);
			}
		}
    }

    /// <summary>
    /// Same refill for game types, but miniGame5 is always left out, so the suitcase tap is the
    /// only path to it here.
    /// </summary>
    void resetPlayList()
    {
        Debug.Log("resetPlayList()");
		//遊戲類型
        patientScript.GameType[] allTypes = (patientScript.GameType[])Enum.GetValues(typeof(patientScript.GameType));
        playList = new List<patientScript.GameType>(allTypes);
        playList.Remove(patientScript.GameType.miniGame5); //gameDebugging

		// 同一時間 是不可能出現 2位病患同一款調試的
		patientScript[] pss = FindObjectsOfType(typeof(patientScript)) as patientScript[];
		foreach(patientScript ps in pss){
			if(playList.Contains(ps.gameType)){
				Debug.Log(ps.gameType+" was already assigned");
				playList.Remove(ps.gameType);
			}
		}
    }

	/// <summary>
	/// Clearing the delegate first keeps the close animation, played next, from calling this again;
	/// seating waits 0.5 s and the door closes at 1 s.
	/// </summary>
	void OnOpenDoorAnimationDone(SpriteBase sp){
		door.GetComponent<PackedSprite>().SetAnimCompleteDelegate(null);
		Invoke("PutInDoorAnimalToSit", .5f);
		Invoke("PlayDoorCloseAnimation", 1);
	}


    /// <summary>
    /// Moves only the first patient with a negative sitId. The elevator is emptied and the patient
    /// is put on the first free sit, then saved. The moaning sound plays even if no sit was free.
    /// </summary>
    void PutInDoorAnimalToSit()
    {
        //可能進來沒來得及 坐沙發
        foreach (GameObject go in allAnimals)
        {
            if (go.GetComponent<patientScript>().sitId < 0)
            {

                emptyElevator();
				foreach (sitScript st in allSits) {
					if (!st.hasAnimalOn) {
						GameObject.Find("sitSound").audio.Play();
						go.GetComponent<patientScript>().sitId = st.sitId;
						st.hasAnimalOn = true;

						//animalType step-1 : from door to sit
						go.transform.position = st.gameObject.transform.position;
						DataPersistence.SaveData();
						break;
					}
				}
                animalSounds.playSound(go.GetComponent<patientScript>().animalType, AnimalSounds.AnimalSound.moaning);
                break;
            }
        }
    }

    /// <summary>
    /// Reparents the elevator's patient under this object, then moves the elevator up; nothing
    /// happens when getAnimal returns null.
    /// </summary>
    void emptyElevator()
    {
        GameObject elevatorAnimal = elevator.getAnimal();
        if (elevatorAnimal != null)
        {
            elevatorAnimal.transform.parent = transform;
            elevator.moveUp();
        }
    }

    public void addAnimalToElevator(GameObject animal)
    {
        elevator.addAnimal(animal);
    }

    void PlayDoorCloseAnimation()
    {
        door.GetComponent<PackedSprite>().PlayAnim(1);
    }

    void OnTouch(UnityInputDetectorTouch t)
    {
    }

    //進入 mini-game
    private void startGame(patientScript.GameType t)
    {
        // Blocks further taps on this instance and stops running iTween motion. It then hands the
        // enum name, e.g. miniGame3, to the additively loaded loading scene.
        ignoreTouch = true;
        iTween.Stop();
        //trigger loading scene
        LoadingScreenScript.nextScene = Enum.GetName(typeof(patientScript.GameType), t);
        Debug.Log(LoadingScreenScript.nextScene);
        audio.Play();

        Application.LoadLevelAdditive("loading");
    }

    void OnTouchRelease(UnityInputDetectorTouch t)
    {
        // Taps are dropped while a loading screen exists, after a mini game was launched, while a
        // trash piece is dragged or while the building is scrolling.
        if (LoadingScreenScript.isInstanceNull())
        {
            if (ignoreTouch)
            {
                return;
            }

            if (TrashPieceScript.isPieceIsBeingDragged()) { // 拿着垃圾片段
                return;
            }

            // 建築物 滾動中
            if (bsb.isDragging())
            {
                return;
            }

            // tap門
            if (t.source.transform == door.transform)
            {
				GameObject.Find("doorSound").audio.Play();
				// The patient is seated only once the open animation completes and calls
				// OnOpenDoorAnimationDone.
				door.GetComponent<PackedSprite>().SetAnimCompleteDelegate(OnOpenDoorAnimationDone);
                door.GetComponent<PackedSprite>().PlayAnim(0);
            }
            else if (t.source.transform == billboard)
            {
				BookScript.showBook(false);
            }
            else if (t.source.transform == suitCase)
            { 
                startGame(patientScript.GameType.miniGame5); //debugging
            }				
            else if (t.source.GetComponent<drPandaBehaviour>() != null)
            {
                t.source.GetComponent<drPandaBehaviour>().nod();
            }
            else if (t.source.GetComponent<radioBehaviour>() != null)
            {
                //radio click to play stop
                t.source.GetComponent<radioBehaviour>().playMusic();
                
            }else if (t.source.GetComponent<windowGlassBehaviour>() != null)
            {
                t.source.GetComponent<windowGlassBehaviour>().animateGlass();
            }
            else if (t.source.GetComponent<flowerSetBehaviour>() != null)
            {
                t.source.GetComponent<flowerSetBehaviour>().play();
            }
            else if (t.source.gameObject.GetComponent<patientScript>() != null)
            {
                touchedAnimal = t.source.gameObject;
                // A wardId above -1 means the patient is in bed: data is saved and its animal,
                // game and id go into DataStore before the mini game starts. The sit branch runs
                // only for patients not in a ward.
                if (touchedAnimal.GetComponent<patientScript>().wardId > -1)
                {//touch in ward
                    DataPersistence.SaveData();
                    // A positive override replaces the game type by name, e.g. 3 parses miniGame3;
                    // Enum.Parse throws if no such member exists.
                    if (levelOverride > 0)
                    {
                        touchedAnimal.GetComponent<patientScript>().gameType = (patientScript.GameType)System.Enum.Parse(typeof(patientScript.GameType), "miniGame" + levelOverride);
                    }

                    DataStore.GetInstance().AnimalType = touchedAnimal.GetComponent<patientScript>().animalType;
                    DataStore.GetInstance().GameType = touchedAnimal.GetComponent<patientScript>().gameType;
                    DataStore.GetInstance().lastPatientId = touchedAnimal.GetComponent<patientScript>().patientId;
                    //go
                    startGame(DataStore.GetInstance().GameType);
                    return;
                }
                else if (touchedAnimal.GetComponent<patientScript>().sitId > -1)
                {//touch in sits
                    List<wardScript> emptyWards = new List<wardScript>();

                    // 找出 有空床位 的wards
                    foreach (wardScript ward in allWard)
                    {
                        if (!ward.hasAnimal)
                        {
                            emptyWards.Add(ward);
                        }
                    }

                    // With no free ward the tap does nothing and the patient stays seated.
                    if (emptyWards.Count > 0)
                    {//if has empty ward

                        //remove sit from the animal
                        int sitId = t.source.gameObject.GetComponent<patientScript>().sitId;
                        // Frees the sit before the move, so TryToAddNewAnimal can count it as
                        // empty.
                        foreach (sitScript sit in allSits)
                        {
                            if (sit.sitId == sitId)
                            {
                                sit.hasAnimalOn = false;
                            }
                        }

                        //animalType step-2: from sit to bed 被點開的 病患 改到床
                        wardScript w = emptyWards[UnityEngine.Random.Range(0, emptyWards.Count)];
                        // Integer Random.Range excludes its upper bound, so any empty ward can be
                        // chosen. The ward is marked taken at once, so a second tap cannot pick
                        // it.
                        w.hasAnimal = true;

                        object[] os = new object[2];
                        os[0] = t.source.gameObject;
                        os[1] = w;
                        // The collider stays off during the one-second move, so the moving patient
                        // cannot be tapped again; the callback receives the patient and ward
                        // through os.
                        t.source.GetComponent<BoxCollider>().enabled = false;

                        Vector3 v = w.transform.FindChild("bedMarker").position;
                        //病患從 沙發到床位
                        iTween.MoveTo(t.source.gameObject, iTween.Hash("position", v, "time", 1, "oncomplete", "OnAnimalMoveToWardFromSit", "oncompletetarget", this.gameObject, "oncompleteparams", os));

                        //切換到 病患所在 樓層
                        GetComponent<BuildingScrollBehaviour>().GoToStair(w.floor);

                        DataPersistence.SaveData();
                        Debug.Log("data svaed");
                        return;
						//結束: 被點開的 病患 滑走後 回到床
                    } // 結束: 當前 ward還有空床位
                } //結束點擊沙發
            }//結束點擊病患
        } //結束點擊到物件 or 爬樓
    } // 結束release 事件

    // return
    public static Vector3 getWardPosition(Transform ward, Transform animal)
    {
		// Puts the animal's bottomMarker on the ward's bedMarker by taking the marker position
		// minus the bottom marker's local offset, with z kept at the marker's. E.g. marker
		// (1,2,-5) and offset (0,-0.5,0.1) give (1,2.5,-5).
		Vector3 animaltargetT = new Vector3();
		Transform trans = ward.FindChild("bedMarker");
        animaltargetT = trans.position;
        Vector3 original = animal.FindChild("bottomMarker").transform.localPosition;
        animaltargetT -= original;

		// 解決 動物 在 床沿....(imgoggle 腳可能會與床沿接觸? )
        animaltargetT.z = trans.position.z;
        return animaltargetT;
    }

    //病患在自己位置到床位
    private void OnAnimalMoveToWardFromSit(object o)
    {
        // Swaps the seated patient for its ward prefab, loaded by animal name from
        // MainBuildingWardAnimal, and copies every patientScript field, including the new wardId.
        GameObject animalOnSit = (GameObject)((object[])o)[0];

        wardScript ward = (wardScript)((object[])o)[1];

        animalOnSit.transform.parent = ward.transform;
        animalOnSit.gameObject.GetComponent<patientScript>().wardId = ward.wardId;	//animalType step-2: reset animal sits => wards



        // The old entry is found by patientId and removed; the new object is appended, so list
        // order changes.
        int animalListIndex = 0;
        patientScript ps = animalOnSit.GetComponent<patientScript>();
        foreach (GameObject iter in allAnimals)
        {
            if (iter.GetComponent<patientScript>().patientId == animalOnSit.GetComponent<patientScript>().patientId)
            {
                break;
            }
            animalListIndex++;
        }

        GameObject sitPatient = (GameObject)Instantiate(Resources.Load("MainBuildingWardAnimal/Ward" + Enum.GetName(typeof(MiniGameAnimal), ps.animalType)));
        sitPatient.GetComponent<patientScript>().animalType = ps.animalType;
        sitPatient.GetComponent<patientScript>().gameType = ps.gameType;
        sitPatient.GetComponent<patientScript>().patientId = ps.patientId;
        sitPatient.GetComponent<patientScript>().wardId = ps.wardId;
        sitPatient.GetComponent<patientScript>().sitId = ps.sitId;	
        sitPatient.transform.parent = ward.transform;
        sitPatient.transform.position = MainGameScript.getWardPosition(ward.transform, sitPatient.transform);


        //animalType step-3: remove sits 把 sit上的病患移除
        animalOnSit.transform.parent = null;
        // The old object is detached first because Destroy only takes effect at the end of the
        // frame.
        Destroy(animalOnSit);

        //animalType step-4: add to bed: 添加床位
        allAnimals.RemoveAt(animalListIndex);
        allAnimals.Add(sitPatient);
        DataPersistence.SaveData();


        //enable input on created animal
        sitPatient.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(this.gameObject);
        animalSounds.playSound(sitPatient.GetComponent<patientScript>().animalType, AnimalSounds.AnimalSound.satisfied);
    }

    // Update is called once per frame
    void Update()
    {
        // Only FreeUpdate has a body; every other state handler is empty, so nothing in this class
        // returns the state to Free.
        switch (state)
        {
            case MainGameState.Splash:
                SplashUpdate();
                break;
            case MainGameState.Option:
                OptionUpdate();
                break;
            case MainGameState.Free:
                FreeUpdate();
                break;
            case MainGameState.UserFingerDragScene:
                FingerDragUpdate();
                break;
            case MainGameState.InSceneMiniGame:
                InSceneMiniGameUpdate();
                break;
            case MainGameState.DragPatient:
                DragPatientUpdate();
                break;
            case MainGameState.PlayMiniGame:
                MiniGameUpdate();
                break;
            default:
                break;
        }
    }

    void SplashUpdate() { }

    void OptionUpdate() { }

    private bool assertValidNumberOfAnimals()
    {
        // True while there are fewer patients than wards; e.g. 6 wards and 6 patients give false,
        // so no patient is created.
        bool b = true;
        int numberOfWards = allWard.Length;
        int numberOfAnimals = allAnimals.Count;

        if (numberOfAnimals >= numberOfWards)
        {
            b = false;
        }

        return b;
    }

    private void TryToAddNewAnimal()
    {
        // A patient is created only when a sit is free, no patient is without a sit, the elevator
        // is still and patients are fewer than wards. Either way the check reruns in 3 seconds.
        bool canCreateAnimal = true;
        if (!assertValidNumberOfAnimals())
        {//验证过 不能添加病人的
            canCreateAnimal = false;
        }

        bool hasAnimalEnterElevator = false;
        foreach (GameObject go in allAnimals)
        {//有 未坐到沙发的动物 请勿叫号

            // A negative sitId marks a patient not yet seated; while one exists, no new patient is
            // called.
            if (go.GetComponent<patientScript>().sitId < 0)
            {
                hasAnimalEnterElevator = true;
                break;
            }
        }

        bool hasEmptySit = false;
        foreach (sitScript sit in allSits)
        {
            if (!sit.hasAnimalOn)
            {
                hasEmptySit = true; //有空闲沙发
                break;
            }
        }

        bool isElevatorMoving = elevator.isElevatorMoving();

        if (hasEmptySit && !hasAnimalEnterElevator && !isElevatorMoving && canCreateAnimal)
        {
            //fetch new patient
            int index = UnityEngine.Random.Range(0, animalList.Count); // 随机获取一只未创建的动物
            MiniGameAnimal mga = animalList[index];
            Debug.Log("assigned animal " + mga);
            animalList.RemoveAt(index);

            // Refilling right away keeps animalList non-empty for the next random index.
            if (animalList.Count == 0)
            {
                resetAnimalList();
                // The new patient does not exist yet, so the reset cannot see its animal.
                animalList.Remove(mga);
            }

            // The prefab path is built from the enum name under main/animals, with a Main prefix
            // and a Prefab suffix.
            UnityEngine.Object animal = Resources.Load("main/animals/Main" + Enum.GetName(typeof(MiniGameAnimal), mga) + "Prefab");
            animal = Instantiate(animal);
            ((GameObject)animal).transform.parent = transform.root;

            ((GameObject)animal).GetComponent<patientScript>().animalType = mga;

			// 目前游戏状态 出现病患病症 
            index = Mathf2.BetterRandomInt(0, playList.Count - 1);
            ((GameObject)animal).GetComponent<patientScript>().gameType = playList[index];
            Debug.Log(">>>> assigned game: " + playList[index]);
            playList.RemoveAt(index);
            // An emptied game-type pool is refilled without the types held by patients in the
            // scene; the new patient already exists with its type set, so that type is left out
            // too.
            if (playList.Count == 0)
            {
                resetPlayList();
            }


            // Picks the smallest id not used by any patient in allAnimals; e.g. ids 0, 1, 3 give
            // 2.
            int tmpPatientId = 0;
            while (true)
            {//病患id赋值
                bool hasUniqueId = true;
                foreach (GameObject iter in allAnimals)
                {
                    if (iter.GetComponent<patientScript>().patientId == tmpPatientId)
                    {
                        hasUniqueId = false;
                        break;
                    }
                }
                if (hasUniqueId)
                {
                    break;
                }
                tmpPatientId++;
            }
            ((GameObject)animal).GetComponent<patientScript>().patientId = tmpPatientId;


            ((GameObject)animal).transform.position = animalDefaultPosition;
            elevator.addAnimal((GameObject)animal);
            GameObject.Find("doorBellSound").audio.Play();
            ((GameObject)animal).GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);

            allAnimals.Add((GameObject)animal);

            DataPersistence.SaveData();
        }
        Invoke("TryToAddNewAnimal", 3);
    }

    static Vector3 lastPos = new Vector3(-1, -1, -1);

    void FreeUpdate()
    {
        if (Input.GetMouseButton(0))
        {
            // lastPos (-1,-1,-1) means no press is recorded. The first held frame records the
            // pointer. A move of more than 25 pixels from it switches to UserFingerDragScene and
            // clears the record, and releasing clears it too.
            if (Vector3.Distance(lastPos, new Vector3(-1, -1, -1)) < .001f)
            {
                lastPos = Input.mousePosition;
            }
            else
            {
                if (Vector3.Distance(lastPos, Input.mousePosition) > 25f)
                {
                    state = MainGameState.UserFingerDragScene;
                    lastPos = new Vector3(-1, -1, -1);
                }
            }
        }
        else
        {
            lastPos = new Vector3(-1, -1, -1);
        }
    }

    void FingerDragUpdate() { }

    void InSceneMiniGameUpdate() { }

    void DragPatientUpdate() { }

    void MiniGameUpdate() { }

    void OnDestroy()
    {
        // Start lowered global gravity to -4; it is restored to -9.81 here because Physics.gravity
        // is shared by every scene.
        Physics.gravity = new Vector3(0, -9.81f, 0);
    }
}
