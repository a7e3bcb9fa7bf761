/*
 * Drives scene loading in steps behind a progress panel. LoadToScene records the target scene,
 * sets up the fade and an optional loading tip, and raises LoadingSceneStart. Begin shows the
 * loading UI, picks a Loading object for the scene and sets step to 0. Each Update hands the
 * current step to that object and advances it, and for a ZombieLoading it holds the last step
 * until the player touches to play and the zombie preview is done. Passing the last step marks
 * loading finished for IsFinished, and End hides the UI and raises the end events.
 */
using UnityEngine;
using MeltaNix;
using System;

public class LoadingManager : SingletonMono<LoadingManager>, ILoadingHandler, ILoadingView
{
	private Loading currentLoading;
	SceneId loadScene;
	bool endLoading = false;
	public UnityEngine.GameObject questUI;
	
	/// <summary>
	/// -1 means idle; from 0 up to numberLoadingSteps it is the step being run, and reaching the
	/// count ends loading.
	/// </summary>
	int step = -1;	
	float stepInterval;
	
	public LoadingProgressPanel progressPanel;
	public GameObject touchToPlay;
	[HideInInspector]public UILabel lbcaption;
	public GameObject goTip;
	public Transform loadingCamera;
	
	/// <summary>
	/// isReady is set by a touch (OnTouchToPlay) or automatically in Update, and isPreviewDone by
	/// PreviewDone or when previews are off; Begin and End reset both.
	/// </summary>
	bool isReady =false;
	bool isPreviewDone = false;
	
	public bool isReviewZombies =  true;
	///<summary>
	/// Throws an event after Loading a scene has finished.
	///</summary>
	[HideInInspector]
	public event System.Action LoadingSceneEnd;
	
	///<summary>
	/// Throws an event BEFORE Loading a scene begin.
	///</summary>
	[HideInInspector]
	public event System.Action LoadingSceneStart;

    ///<summary>
    /// Throws an event after load battle happens.
    ///</summary>
    [HideInInspector]
    public event System.Action OnLoadedBattle;

	void _LoadToScene()
	{
		// The previous loading is disposed before a new one takes its place.
		if (currentLoading != null)
			((IDisposable)currentLoading).Dispose();
 
		switch (loadScene) {
			case SceneId.Map :
			     // Loading the map while level 0 is loaded uses GameLoading, and from any other
			     // level it uses MapLoading.
			     if(UnityEngine.Application.loadedLevel != 0)
			   		currentLoading = new MapLoading(this);
			   	else
			   		currentLoading = new GameLoading(this);
			break;
			case SceneId.Hospital:
				// For this and the other non-map scenes, a pending fast login swaps the scene's
				// own loading for FastLoginLoading.
				if(SingletonMono<GameController>.instance.gameNextState != GameState.GAME_STATE_FASTLOGIN ){
					currentLoading = new HospitalLoading(this);
				}else
					currentLoading = new FastLoginLoading(this);
			break;
			case SceneId.Bridge:
				if(SingletonMono<GameController>.instance.gameNextState != GameState.GAME_STATE_FASTLOGIN){
					currentLoading = new BridgeLoading(this);
				}else
					currentLoading = new FastLoginLoading(this);
			break;
			case SceneId.Prison:
				if(SingletonMono<GameController>.instance.gameNextState != GameState.GAME_STATE_FASTLOGIN){
					currentLoading = new PrisonLoading(this);
				}else
					currentLoading = new FastLoginLoading(this);
			break;
			case SceneId.Subway_Station:
				if(SingletonMono<GameController>.instance.gameNextState != GameState.GAME_STATE_FASTLOGIN){
					currentLoading = new SubwayLoading(this);
				}else
					currentLoading = new FastLoginLoading(this);
			break;
			case SceneId.City_Corner:
				if(SingletonMono<GameController>.instance.gameNextState != GameState.GAME_STATE_FASTLOGIN){
					currentLoading = new CityCornerLoading(this);
				}else
					currentLoading = new FastLoginLoading(this);
			break;
		}
        // Setting step to 0 lets Update start running the loading steps.
        if (currentLoading != null)
            step = 0;
	}	
	///<summary>
	/// Begin loading scene to "Scene".
	///</summary>
	public void Begin()	
	{
		Debug.Log("Load Scene " + loadScene);
		goTip.SetActive(true);	
		// For SceneId.End only the tip is shown and no loading starts.
		if (loadScene != SceneId.End) {
			if(progressPanel!= null)
            {
                progressPanel.gameObject.SetActive(true);
                progressPanel.SetObject(this);
                touchToPlay.SetActive(false);
                isReady = false;
                isPreviewDone = false;
            }	
			_LoadToScene();		
		}
	}
	
	void ResetLoading(){
		step = -1;		
	}
	
	public void End()	
	{
		if(progressPanel != null)
		{
			progressPanel.SetObject(null);
			progressPanel.gameObject.SetActive(false);
			touchToPlay.SetActive(false);
			isReady = false;
			isPreviewDone = false;
		}
		if (LoadingSceneEnd != null)
			LoadingSceneEnd();
		// OnLoadedBattle fires only after a zombie loading and is then cleared, so a handler runs
		// once and must subscribe again for the next battle.
		if (currentLoading is ZombieLoading)
		{
			if(OnLoadedBattle!=null)
			{
				OnLoadedBattle();
				OnLoadedBattle = null;
			}
		}
		currentLoading = null;		
		goTip.SetActive(false);
        loadingCamera.gameObject.SetActive(false);
	}
	
	public SceneId GetLoadingScene()
	{
		return loadScene;
	}
	
	///<summary>
	///Return full progress
	/// value in [0..1].
	///</summary>
	public float GetProgress(){
		// With 4 steps, step 0 gives 0.25, step 3 gives 1.0, and step 4 or more gives 1; a
		// negative step returns before currentLoading is read.
		if( step < 0) return 0;
		if( step >= currentLoading.numberLoadingSteps) return 1;
		return (float)(step + 1)/(float)currentLoading.numberLoadingSteps;
	}
	
	///<summary>
	/// Return status of progress.
	/// value in {unknow,pending,running,finish}.
	///</summary>
	public ProgressStatus GetProgressStatus(){
		if( step< 0)  return ProgressStatus.Pending;
		if( step >= currentLoading.numberLoadingSteps) return ProgressStatus.Finished;
		return ProgressStatus.Running;		
	}
	///<summary>
	/// Test whether we have finished Loading or not.
	///</summary>
	public bool IsFinished(){
		// Update sets both when the last step is passed, and LoadToScene clears endLoading.
		return (loadScene == SceneId.End || endLoading == true);	
	}
	
	public void PreviewDone()
	{
		isPreviewDone = true;
	}
	
	///<summary>
	/// Load to the specified scene.
	/// "scene" is SceneId enum, which defined the scene to move to.
	///</summary>
	public void LoadToScene(SceneId scene)	{
		loadScene = scene;
        SingletonMono<GameController>.instance.curSceneID=scene;
		endLoading = false;
	    // Without a FadeManager there is no fade, tip, font or camera setup, but LoadingSceneStart
	    // is still raised.
	    if (FadeManager.Instance!= null) 
			{
	    		// The map shows the plain fade texture with no tip. Other scenes show a tip over
	    		// fadingTexture2 when the tip config returns one, and otherwise behave like the
	    		// map.
	    		if(loadScene == MeltaNix.SceneId.Map)
	    		{
	    			FadeManager.Instance.fadingTexture.enabled = true;
	    			FadeManager.Instance.fadingTexture2.alpha = 0f;
	    			progressPanel.loadingTipController.MyDisable();
	    		}
	    		else
	    		{
	    			LoadingTipRecord configLoadingTip = Singleton<ConfigManager>.instance.configLoadingTip.GetRecord();
	    			if (configLoadingTip!=null)
	    			{
	    				FadeManager.Instance.fadingTexture2.color= new UnityEngine.Color(1,1,1,1);
	    				FadeManager.Instance.fadingTexture.enabled = false;
	    				FadeManager.Instance.fadingTexture2.spriteName = "11-19-UI";
	    				progressPanel.loadingTipController.MyEnable(configLoadingTip);
	    			}
	    			else
	    			{
	    				FadeManager.Instance.fadingTexture2.alpha = 0f;
	    				FadeManager.Instance.fadingTexture.enabled = true;
	    				progressPanel.loadingTipController.MyDisable();
	    			}
	    		}
	    		
	    		
				SingletonMono<FontManager>.instance.SetFont();
                loadingCamera.gameObject.SetActive(true);	    		
				FadeManager.Instance.DoAction(this, true);
			}       
		    if (LoadingSceneStart != null)
				LoadingSceneStart();
		
	}	
	void OnTouchToPlay()
	{
		isReady = true;
	}
	
	void Start()
	{
		// The caption label is taken from the panel once, at start.
		lbcaption = progressPanel.curLoadText;
	}
	
	void Update () {
		if (currentLoading != null && step >= 0) {
			if (step >= currentLoading.numberLoadingSteps) {
				ResetLoading();				
				endLoading = true;
				loadScene = SceneId.End;
			} else {
			
				// The loading object is handed the step only while its own currentStep is behind
				// it.
				if (currentLoading.currentStep < step) {
					currentLoading.Update(step);				
				}
				// A ZombieLoading pauses on its last step until the player touches to play and the
				// preview is done (isPreviewDone).
				if(currentLoading is ZombieLoading)
				{
					if(step == currentLoading.numberLoadingSteps-1)
					{				
						if(isReady && isPreviewDone)
						{
							step++;
						}
						else if(isReady)
						{
							
							// The first touch opens the zombie preview and hides the loading UI;
							// PreviewDone then lets the last step finish.
							if(isReviewZombies )
							{ 
								// The touchToPlay.active check means the preview panel opens only
								// once, since this branch hides touchToPlay right after.
								if(touchToPlay.active)
								{
									SingletonMono<MainUIManager>.instance.Show<ZombiePreviewPanel>(SingletonMono<MainUIManager>.instance.uiZombie3DController);
									touchToPlay.SetActive(false);
									progressPanel.gameObject.SetActive(false);	
	                                goTip.SetActive(false);
								}
							}
                            else {
                                isPreviewDone = true;

                            }
						}
						else if(!SingletonMono<MainUIManager>.instance.uiZombie3DController.CheckPreview())
						{
							// With no preview yet, the prompt is shown unrotated and Update waits
							// for a touch.
							touchToPlay.transform.localRotation = UnityEngine.Quaternion.Euler(0f,0f,0f);
							touchToPlay.SetActive(true);
						}
						else
						{
							// With a preview already present, the prompt is turned 90 degrees
							// about Y and isReady is set, so the next frame takes the preview
							// branch without a touch.
							touchToPlay.transform.localRotation = UnityEngine.Quaternion.Euler(0f,90f,0f);
							touchToPlay.SetActive(true);
							isReady = true;
						}				
					}
					else
					{
						step++;
					}
				}
				else
				{
					// All other loadings advance one step per frame.
					step++;
				}
				progressPanel.UpdateAll();		
			}
		}		
	}
}
