/*
 * Runs a staged slime-making flow in which a menu button opens the texture stage and StartProgress
 * hides the panels and starts a progress bar. Update fills the bar each frame, faster while ARGame
 * reports a touch, and uses the bar's value to drive the active item: spring force in S1, colour
 * in S2 and spawned items in S3. When the bar reaches 1, ProgressIsComplete empties it and
 * NextStage moves S1→S2→S3→S4, saving the finished slime to PlayerPrefs. Saved slimes live under
 * "UserSlime_<i>_…" keys with a running count, and LoadUserSlimes rebuilds the selection grid from
 * them. Selling only marks a slot as no longer existing.
 */
using UnityEngine;

public class SlimeMaker : MonoBehaviour
{
	public static SlimeMaker Instance;


	[Header("Progress")]
	public GameObject progressBar;
	public UI2DSprite progressBarUI;
	public bool isProgress=false;
	private float prevProgress;

    private float __progress;//can't setup in inspector
    private float progress
	{
		get
		{
            return __progress;
        }
		// The setter clamps, so Update can overshoot with += and still land exactly on 1.0, which
		// triggers ProgressIsComplete; e.g. 0.98 + 0.03 stores 1.0. Every write also sets
		// progressBarUI.fillAmount, so progressBarUI must be assigned before Start writes 0.
		set
		{
            __progress = value;
            __progress = Mathf.Clamp01(__progress);

            progressBarUI.fillAmount = __progress;

		}
	}
	[Header("Stage")]
	public StageMaking stage;

	[Header("Global")]
	public GameObject globalContainer;

	[Header("S1_ChangeTexture")]
	public GameObject S1_container;
	public MakeTab[] tabs_textures;
	public GameObject finger;
	
	/// <summary>
	/// Spring force at full progress in the texture stage. This class never assigns it, so it stays
	/// at 0 unless another script sets it.
	/// </summary>
	[HideInInspector]
	public float endSpringForce;

	[Header("S2_ChangeColor")]	
	public GameObject S2_container;
	public MakeTab[] tabs_colors;
	/// <summary>
	/// A colour index below S2_colors.Length picks a plain colour. A higher index picks gradient
	/// number index minus S2_colors.Length, both in ChangeColor and in AddSlimeInSelect.
	/// </summary>
	public Color[] S2_colors;
	public Sprite[] S2_gradients;
	/// <summary>
	/// Prefix joined directly with each entry of S2_gradientsNames in GetS2Gradient, so it must
	/// carry any separator itself.
	/// </summary>
	public string resourceSpritesPath_S2_gradients;
	public string[] S2_gradientsNames;


	[Header("S3_AddObjects")]
	public GameObject S3_container;
	public MakeTab[] tabs_items;

	[Header("Creating")]
	public GameObject cupSlime_prefab;
	public GameObject cupSlime_MakeNew_prefab;
	public Transform userSlimesParent;


	[Header("Current Slime")]
	public int currentTexture;
	public int currentColor;
	/// <summary>
	/// Encodes the add-in choice: -1 means none, 0–99 is a 2D item index, and 100 and above is a 3D
	/// item index plus 100.
	/// </summary>
	public int currentItems;
	public int currentSetting;

	[Header("Color")]
	Gradient grad ;

	[Header("End")]
	public GameObject btnPlay;

	[Header("Count Spawn Items")]
	public int countSpawnItems2d;
	public int countSpawnItems3d;

	[Header("Selling")]
	public GameObject sellWindow;
	public UILabel sellCostLabelUI;
	UserSlime sellingNowSlime;
	int sellingNowCost;

	[Header("MaxUserSlimes")]
	public int maxUserSlimes;

	public float speedProgressFill_Base = 0.05f;
	public float speedProgressFill_Touch = 0.15f;
	public float startSpringForce=50;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		progress=0;
		progressBar.SetActive (false);

		stage = StageMaking.S0_DontStart;
    }

    void Update()
	{
		if (isProgress) 
		{
			prevProgress = progress;
			// With the default speeds the bar fills at 0.05 per second, taking 20 s. Holding a
			// touch adds 0.15 for 0.2 per second, taking 5 s.
			progress += (speedProgressFill_Base) * Time.deltaTime;

			if (ARGame.Instance.isTouch) {
				progress += (speedProgressFill_Touch) * Time.deltaTime;
			}

			if (stage == StageMaking.S1_ChangeTexture) 
			{
				// Moves linearly from startSpringForce at 0 to endSpringForce at 1; e.g. start 50,
				// end 10 and progress 0.5 give 30.
				MeshDeformer.Instance.springForce = Mathf.Lerp(Instance.startSpringForce, endSpringForce, progress);
			}
					

			if (stage == StageMaking.S2_ChangeColor) 
			{
				// Needs grad, which only ChangeColor builds. For a plain colour this fades from
				// grey 0.7 toward the chosen colour as the bar fills.
				ARGame.Instance.activeGameItem.GetComponent<SkinnedMeshRenderer> ().material.color = grad.Evaluate (progress);
			}
			if (stage == StageMaking.S3_AddObjects)
            {
                int progressRawCount;
                // With -1 nothing is spawned. ChangeItems(-1) has already set progress to 1, so
                // the stage completes this frame.
                if (currentItems != -1)
                {
                    #region Create Objects
                    if (SwimmingObjectsController.Instance.selectedIs2d)
                    {
                        if(SwimmingObjectsController.Instance.IsNewMiniItems(currentItems, true))
                        {
                            // New mini items aim for 300 in total and other 2D items for
                            // countSpawnItems2d; e.g. progress 0.5 with 40 aims for 20.
                            progressRawCount = (int)(progress * 300);
                        }
                        else
                        {
                            progressRawCount = (int)(progress * countSpawnItems2d);
                        }
                    }
                    else
                    {
                        progressRawCount = (int)(progress * countSpawnItems3d);
                    }
                    // Only the shortfall is created, so the item count follows the bar: if 20 are
                    // wanted and 17 exist, 3 are added.
                    if (progressRawCount > SwimmingObjectsController.Instance.GetCountItems())
                    {
                        SwimmingObjectsController.Instance.CreateObjects(progressRawCount - SwimmingObjectsController.Instance.GetCountItems());
                    }
                    #endregion
                }                
            }

			if (progress >= 1.0f) // Progress is complete
                ProgressIsComplete ();
			
		}
	}

	//Inspector
	public void BtnMakeSlime()
	{

		// Starts a new slime at the texture stage with texture tab 0 open and the play button
		// hidden. Filling waits for StartProgress.
		stage = StageMaking.S1_ChangeTexture;

		globalContainer.SetActive (true);
		S1_container.SetActive (true);
		S2_container.SetActive (false);
		S3_container.SetActive (false);
		ChangeTab_Textures (0);
		btnPlay.SetActive (false);
    }

	public void NextStage()
	{
		// Each case advances exactly one stage. In S0 or S4 no case matches and nothing happens.
		switch (stage) 
		{
		case StageMaking.S1_ChangeTexture:
			stage = StageMaking.S2_ChangeColor;
			S2_container.SetActive (true);
			globalContainer.SetActive (true);
			ChangeTab_Colors (0);
				
			break;
		case StageMaking.S2_ChangeColor:
			stage = StageMaking.S3_AddObjects;
			ChangeTab_Items (0);
			S3_container.SetActive (true);
			globalContainer.SetActive (true);
			// Switches the slime material to the Opaque blend mode of StandardShaderUtils as the
			// colour stage ends.
			StandardShaderUtils.ChangeRenderMode (ARGame.Instance.activeGameItem.GetComponent<SkinnedMeshRenderer> ().material, StandardShaderUtils.BlendMode.Opaque);
            break;
		case StageMaking.S3_AddObjects:
			stage = StageMaking.S4_Finished;

			// Stores the four current choices as a new slot. This method does not check
			// maxUserSlimes; IsCanMakeNewSlimes does.
			SaveNewSlime (currentTexture, currentColor, currentItems, currentSetting);
			btnPlay.SetActive (true);

			//achieve
            if (AchieveManager.Instance != null)
            {
				AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.MakeSlime, 1);
			}
			break;
		}
	}

    public void LoadUserSlimes()
	{
		// Rebuilds the grid from scratch: the make-new cup goes first, then one cup per slot still
		// marked as existing.
		NGUITools.DestroyChildren (userSlimesParent);
		int CountUserSlimes = PlayerPrefs.GetInt ("CountUserSlimes",0);

        //new slime	
        Instantiate(cupSlime_MakeNew_prefab, Vector3.zero, Quaternion.identity, userSlimesParent);            

        //userslimes    
        userSlimesParent.GetComponent<UIGrid>().enabled = true;
        int countExisting = 0;
        for (int i = 0; i < CountUserSlimes; i++) {

			// A missing key defaults to 1, so a new slot counts as existing. The PlayerPrefs index
			// i is passed on unchanged, so a later sale writes to the right slot even when earlier
			// slots were skipped.
			int IsExist = PlayerPrefs.GetInt ("UserSlime_"+i+"_IsExist",1);
			if (IsExist == 0) {
				continue;
			}

			int Texture = PlayerPrefs.GetInt ("UserSlime_"+i+"_Texture",0);
			int Color = PlayerPrefs.GetInt ("UserSlime_"+i+"_Color",0);
			int Items = PlayerPrefs.GetInt ("UserSlime_"+i+"_Item",0);
			int Settings = PlayerPrefs.GetInt ("UserSlime_"+i+"_Settings",0);

			AddSlimeInSelect (Texture, Color, Items, Settings, i);
			countExisting++;
        }

        //rebuild boards
        if (ARSelect.Instance.boards_parent != null)
        {
            NGUITools.DestroyChildren(ARSelect.Instance.boards_parent);
            // One board and one shadow per shown slime, plus two; e.g. 3 stored slots with 1 sold
            // give 4 of each.
            for (int i = 0; i < countExisting + 2; i++)
            {
                Instantiate(ARSelect.Instance.select4_board, ARSelect.Instance.boards_parent);
            }
            ARSelect.Instance.boards_parent.GetComponent<UIGrid>().enabled = true;
        }

        //rebuild shadows
        if (ARSelect.Instance.shadows_parent != null)
        {
            NGUITools.DestroyChildren(ARSelect.Instance.shadows_parent);
            for (int i = 0; i < countExisting + 2; i++)
            {
                Instantiate(ARSelect.Instance.select4_shadow, ARSelect.Instance.shadows_parent);
            }
            ARSelect.Instance.shadows_parent.GetComponent<UIGrid>().enabled = true;
        }
    
	}

	void AddSlimeInSelect(int _texture, int _color, int _items, int _settings, int _indexPP)
	{
		GameObject newSlimeObj = Instantiate (cupSlime_prefab, Vector3.zero, Quaternion.identity, userSlimesParent);
	
        Color colorSlime;
        // Gradient colours get a white tint with the gradient sprite set on UserSlime, so the
        // sprite alone carries the colour.
        if (_color < S2_colors.Length) {
            colorSlime = S2_colors[_color];
        }
        else {
            newSlimeObj.GetComponent<UserSlime>().SetGradient(GetS2Gradient(_color - S2_colors.Length));
            colorSlime = Color.white;
        }

        Sprite items = null;
        // Decodes currentItems: -1 gives no sprite, 0–99 a 2D sprite, and 100 and above a 3D
        // sprite; e.g. 103 gives 3D sprite 3.
        if (_items != -1 && _items < 100)
            items = SwimmingObjectsController.Instance.Get2dSprite(_items);
        if (_items >= 100)
            items = SwimmingObjectsController.Instance.Get3dSprite(_items-100);


        newSlimeObj.GetComponent<UserSlime> ().SetSlimeSettings (_texture, _color, _items, _settings, _indexPP);
        newSlimeObj.GetComponent<UserSlime> ().SetSlime (ARSelect.Instance.GetSpriteLizunWhiteMode4(_texture), 
            colorSlime, items, SwimmingObjectsController.Instance.IsNewMiniItems(_items, true));


		userSlimesParent.GetComponent<UIGrid> ().enabled = true;

    }

	/// <summary>
	/// Appends at index CountUserSlimes without writing IsExist, which LoadUserSlimes then reads as
	/// 1. Sold slots are never reused, so the count only grows.
	/// </summary>
	void SaveNewSlime(int _texture, int _color, int _items, int _settings)
	{
		int CountUserSlimes = PlayerPrefs.GetInt ("CountUserSlimes");

		PlayerPrefs.SetInt ("UserSlime_"+CountUserSlimes+"_Texture", _texture);
		PlayerPrefs.SetInt ("UserSlime_"+CountUserSlimes+"_Color", _color);
		PlayerPrefs.SetInt ("UserSlime_"+CountUserSlimes+"_Item", _items);
		PlayerPrefs.SetInt ("UserSlime_"+CountUserSlimes+"_Settings", _settings);
		CountUserSlimes++;
		PlayerPrefs.SetInt ("CountUserSlimes", CountUserSlimes);
	}
	#region Customize METHODS

	public void ChangeTexture(int num)
	{
		currentTexture = num;
		ARGame.Instance.activeGameItem.GetComponent<SkinnedMeshRenderer> ().material = ARSelect.Instance.GetMaterialLizunWhiteMode4 (num);
		// Tints the new material the same grey 0.7 that a plain-colour gradient starts from, so
		// the colour stage fades smoothly out of it.
		ARGame.Instance.activeGameItem.GetComponent<SkinnedMeshRenderer> ().material.color = new Color (0.7f, 0.7f, 0.7f, 1);
	}

	public void ChangeColor(int num)
	{
		currentColor = num;
		grad = new Gradient();

		if (num < S2_colors.Length) {
			
			// Blend color from grey at 0% to the selected color at 100%
		    var colors = new GradientColorKey[2];
			colors[0] = new GradientColorKey(new Color(0.7f, 0.7f, 0.7f, 1), 0.0f);
			colors[1] = new GradientColorKey(S2_colors[num], 1.0f);

			var alphas = new GradientAlphaKey[0];

			// Populate the gradient with the new color/alpha information
			grad.SetKeys(colors, alphas);
		}else
			{
			// For gradient picks the texture carries the pattern. grad therefore stays white, and
			// only its alpha rises from 0 to 1.
			ARGame.Instance.activeGameItem.GetComponent<SkinnedMeshRenderer> ().material.mainTexture = GetS2Gradient (num-S2_colors.Length).texture;

			var colors = new GradientColorKey[2];
			colors[0] = new GradientColorKey(Color.white, 0.0f);
			colors[1] = new GradientColorKey(Color.white, 1.0f);

			var alphas = new GradientAlphaKey[2];
			alphas[0] = new GradientAlphaKey(0.0f, 0.0f);
			alphas[1] = new GradientAlphaKey(1.0f, 1.0f);

			grad.SetKeys(colors, alphas);
		}
	}

	public void ChangeItems(int num, bool _is2d)
	{
        // 2D picks are stored as given and 3D picks are offset by 100, so one int records both;
        // e.g. 3D item 5 becomes 105.
        if (num != -1) {

            if (_is2d)
            { 
                currentItems = num;        
            }
            else {
                currentItems = 100 + num;
            }            
			// A no-add-ins pick before this one has filled the bar.
			progress = 0;
			SwimmingObjectsController.Instance.SetItem (num, _is2d);
			//achieve
            if (AchieveManager.Instance != null)
            {
                AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.Make_AddItems, 1);
            }

        } else {
			currentItems=-1;

			// Picking no add-ins fills the bar at once, so the next Update with isProgress set
			// finishes the stage without spawning anything.
			progress = 1.0f;
		}
		
	}
	#endregion
	/// <summary>
	/// Hides every stage panel and starts the fill. The work for each stage happens in Update
	/// according to the current stage.
	/// </summary>
	public void StartProgress()
	{
		S1_container.SetActive (false);
		S2_container.SetActive (false);
		S3_container.SetActive (false);		

        globalContainer.SetActive (false);
		isProgress = true;
		progressBar.SetActive (true);
    }

    public void ProgressIsComplete()
	{
		isProgress = false;
		progressBar.SetActive (false);
		// Emptied before NextStage so the following stage's bar starts at 0.
		progress = 0;
		//Next Stage;
		NextStage ();
	}

	public void BtnPlay()
	{
		ARSelect.Instance.LoadGame (4,-1,0,-1);
	}

	/// <summary>
	/// Deletes every PlayerPrefs key, not only the slime keys.
	/// </summary>
	[ContextMenu("Clear Player Prefs")]public void ClearPlayerPrefs() {
		PlayerPrefs.DeleteAll();
	}


	#region Selling

	public void OpenWindowSelling(UserSlime userSlime)
	{
		sellWindow.SetActive (true);


		// Textures 31–36 cost a flat base of 50; others cost 50 + 4 × texture. Example: texture
		// 10, colour 35 and an item give 90 + 20 + 25 = 135. Mathf.RoundToInt(13.5) rounds to even
		// 14, so the price is 140.
		if (userSlime.currentTexture >= 31 && userSlime.currentTexture <= 36)
        {
            sellingNowCost = 50;
        }
        else {
            sellingNowCost = 50 + (userSlime.currentTexture) * 4;
        }
        if (userSlime.currentColor < 30)
        {
            sellingNowCost += (userSlime.currentColor) * 4;
        }
        else {
            sellingNowCost += (userSlime.currentColor - 30) * 4;
        }			
		if(userSlime.currentItems != -1) 
        {
			sellingNowCost += 25;
		}
        sellingNowCost = Mathf.RoundToInt(sellingNowCost/10.0f)*10;

		sellCostLabelUI.text = "" + sellingNowCost;

		// Kept for BtnSell_Yes and BtnSell_No, which assume this method has run since the last
		// close.
		sellingNowSlime = userSlime;
	}

	public void BtnSell_Yes()
	{
		// Marks the slot as sold in PlayerPrefs, then updates the cup object, then credits the
		// stored price as currency.
		SellSlime (sellingNowSlime.currentIndexPP);
		sellingNowSlime.SlimeWasSell ();
		RewardedVideoController.Instance.AddCurrency (sellingNowCost, -1);

		sellWindow.SetActive (false);
		sellingNowSlime = null;
	}

	public void BtnSell_No()
	{
		sellWindow.SetActive (false);
		sellingNowSlime = null;
	}

	void SellSlime(int _indexPP)
	{
		// The slot is flagged rather than removed, so other indices and CountUserSlimes stay
		// valid.
		PlayerPrefs.SetInt ("UserSlime_"+_indexPP+"_IsExist",0);
	}
	#endregion
	#region Tabs Methods
	/// <summary>
	/// Closes every texture tab, then opens the requested one. The index must be inside
	/// tabs_textures.
	/// </summary>
	public void ChangeTab_Textures(int _tabIndex){
		CloseAllTabs_Textures ();
		tabs_textures [_tabIndex].TabSetActive (true);
	}

	void CloseAllTabs_Textures(){
		for (int i = 0; i < tabs_textures.Length; i++) {
			tabs_textures [i].TabSetActive (false);
		}
	}

	public void ChangeTab_Colors(int _tabIndex){
		CloseAllTabs_Colors ();
		tabs_colors [_tabIndex].TabSetActive (true);
	}

	void CloseAllTabs_Colors(){
		for (int i = 0; i < tabs_colors.Length; i++) {
			tabs_colors [i].TabSetActive (false);
		}
	}

	public void ChangeTab_Items(int _tabIndex){
		CloseAllTabs_Items ();
		tabs_items [_tabIndex].TabSetActive (true);
	}

	void CloseAllTabs_Items(){
		for (int i = 0; i < tabs_items.Length; i++) {
			tabs_items [i].TabSetActive (false);
		}
	}
	#endregion
	#region Extra METHODS
	/// <summary>
	/// Counts slots whose IsExist flag is 1 or missing, matching what LoadUserSlimes shows.
	/// </summary>
	public int GetCountUserSlimes()
	{
		int count = PlayerPrefs.GetInt("CountUserSlimes",0);
		int result = 0;
		for (int i = 0; i < count; i++) {
			if (PlayerPrefs.GetInt ("UserSlime_" + i + "_IsExist", 1) == 1)
                {
				result++;
			}
		}		
		return result;
	}

	public bool IsCanMakeNewSlimes()
	{
        if (GetCountUserSlimes () < maxUserSlimes) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// The index is the gradient number, already reduced by S2_colors.Length. The sprite is loaded
	/// by name from path plus name.
	/// </summary>
	public Sprite GetS2Gradient(int index) {
		return ResourcesLoader.LoadSprite ( resourceSpritesPath_S2_gradients + S2_gradientsNames [index]);
		}


        #endregion
        #region Editor METHODS __--__-__--__-__-_-_
        /// <summary>
        /// Copies each assigned sprite's name into S2_gradientsNames. Null entries leave a null
        /// name at that index.
        /// </summary>
        [ContextMenu("Set_SpritesNames_S2_gradient")]public void Set_SpritesNames_S2_gradient() {
		S2_gradientsNames = new string[S2_gradients.Length];
		for (int i = 0; i < S2_gradients.Length; i++) {
			if (S2_gradients [i] != null) {
				this.S2_gradientsNames [i] = S2_gradients [i].name;
			}
		}
	}

	/// <summary>
	/// Empties the direct sprite array. GetS2Gradient reads only the path and names, so gradients
	/// still load afterwards.
	/// </summary>
	[ContextMenu("Set_DeleteSprites_S2_gradients")]public void Set_DeleteSprites_S2_gradients() {
		S2_gradients = new Sprite[0];
	}

	#endregion

	[ContextMenu("CheckAllMaterials")]
	public void CheckAllMaterials()
	{
			// Loads every named gradient once through ResourcesLoader and discards the result; run
			// from the context menu.
			for (int i = 0; i < S2_gradientsNames.Length; i++) {
				ResourcesLoader.LoadSprite ( resourceSpritesPath_S2_gradients + S2_gradientsNames [i]);
			}	
	}
}
