/*
 * Builds and shows preview models for a shop screen: player, horse, NPC, weapon, supply and box
 * items. Each model is placed on the UIPlayer layer under a fixed anchor object, and a render
 * camera draws it into the RenderTexture that renderToTexture hands out. Start launches the player
 * and horse build coroutines, which store the built models and the worn item IDs. SetModelType
 * then switches on one category and restarts its animations. The *ChangeClicked methods skip
 * repeats of the current selection and pass work to CharacterGenerate, whose callbacks come back
 * into the *BackCall methods to set shaders and animations. Weapon and NPC loads are asynchronous,
 * so their callbacks compare the result with the current selection and discard results that arrive
 * late.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_Shop_Model : MonoBehaviour {
	public RenderToTexture renderToTexture;

	public GameObject modelPlayerParent;
	public GameObject modelHorseParent;
	public GameObject modelNpcParent;
	public GameObject modelGunParent;
	public GameObject modelKnifeParent;

	public Camera renderCamera;
	public Light renderLight;

	public MyRotateAndMoveObject rotateScript;

	public Shader selfShader;
	
	//generate class
	private CharacterGenerate m_pCharacterGenerate;
	public delegate void GeneratFinishedOneDelegate(GameObject model);
	public delegate void NpcGenerateFinished(AnimalType animalType, GameObject model);
	/// <summary>
	/// Carries the requested animal type into GenerateNpc, so the callback can tell which request a
	/// finished model belongs to.
	/// </summary>
	class NpcParam
	{
		public AnimalType animalType;
		public NpcGenerateFinished FinishedBackCall;
		public NpcParam(AnimalType _animalType, NpcGenerateFinished _FinishedBackCall)
		{
			animalType = _animalType;
			FinishedBackCall = _FinishedBackCall;
		}
	}

	//player and horse
	private GameObject modelPlayer;
	private AnimationIgnoreTimescale playerAnimator;

	private GameObject modelHorse;
	private AnimationIgnoreTimescale horseAnimator;

	private GameObject modelNpc;
	private AnimationIgnoreTimescale npcAnimator;
	
	private GameObject modelWeapon;

	public GameObject modelMinBloodParent;
	public GameObject modelMaxBloodParent;
	public GameObject modelBulletParent;
	public GameObject modelPistolBulletParent;
	public GameObject modelShotgunBulletParent;
	public GameObject modelRilfeBulletParent;
	public GameObject modelBloodParent;

	public GameObject modelMinBlood;
	public GameObject modelMaxBlood;
	public GameObject modelPistolBullet;
	public GameObject modelShotgunBullet;
	public GameObject modelRilfeBullet;

	public GameObject modelBoxParent;
	public UI_Shop_Model_BoxCtrl uiBoxCtrl;

	//what model is active
	private int UIModelLayer;
	/// <summary>
	/// Starts at the enum's zero value, so a first SetModelType call with that value returns at
	/// once without activating anything.
	/// </summary>
	private ShopModelType currentType;

	private bool generatePlayerFinish;
	private bool generateHorseFinish;

	/// <summary>
	/// -1 means nothing recorded yet, so the first real ID never matches and the repeat checks let
	/// it through.
	/// </summary>
	private int currentHorseID = -1;
	private int currentHeadID = -1;
	private int currentBodyID = -1;
	private int currentPantID = -1;

	/// <summary>
	/// The first component to run Awake becomes the instance; later ones leave it unchanged.
	/// </summary>
	static private UI_Shop_Model instance;
	static public UI_Shop_Model Instance{
		get{
			return instance;
		}
	}
	void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
	}
	
	// Use this for initialization
	void Start () {
		m_pCharacterGenerate = CharacterGenerate.GetInstance();
		UIModelLayer = LayerMask.NameToLayer("UIPlayer");
		
		generatePlayerFinish = false;
		generateHorseFinish = false;
		// When the player model is turned off, the worn IDs are still seeded from realtime data,
		// so GetHeadID and the others report the worn items and the repeat checks in
		// ClothesChangeClicked keep working.
		if(GameSystemSetting.ShouldShowShopPlayerModel())
		{
			StartCoroutine(GenneratePlayer());
		}
		else
		{
			MyPlayerRealtimeData m_PlayerRealtime = MyPlayerLoader.GetMyPlayerRealtimeData();
			currentHeadID = m_PlayerRealtime.head_ID;
			currentBodyID = m_PlayerRealtime.body_ID;
			currentPantID = m_PlayerRealtime.pant_ID;
			generatePlayerFinish = true;
		}
		
		if(GameSystemSetting.ShouldShowShopHorseModel())
			StartCoroutine(GennerateHorse());
		else
			generateHorseFinish = false;
	}
	
	public void SetModelType(ShopModelType type)
	{   
		if(currentType == type)
			return;
		// Turning off the whole hierarchy and then re-enabling only this object leaves every
		// child, including the camera and all anchors, inactive. Each case then switches on just
		// what it needs.
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
		switch(type)
		{
			case ShopModelType.Horse:
				// Returning here skips the currentType assignment at the end, so the view stays
				// blank and a later call with the same type tries again instead of being treated
				// as a repeat.
				if(!GameSystemSetting.ShouldShowShopHorseModel())
					return;
				
				AudioController.GetInstance().PlaySound(AudioName.horse_up,1);
				
				renderCamera.gameObject.SetActiveRecursively(true);
				
				modelHorseParent.SetActiveRecursively(true);

				// modelHorse stays null until GennerateHorse finishes; before then the anchor is
				// shown empty.
				if(modelHorse != null)
				{
					InitHorsePos();
				
					horseAnimator.Play(AnimationType.horseRideIdle01_horse.ToString(),false,false);
					horseAnimator.Play(AnimationType.show.ToString(),false,true);
					
					MyPlayerRealtimeData m_PlayerRealtime = MyPlayerLoader.GetMyPlayerRealtimeData();
					// enforce=true reapplies the material even when the ID has not changed, which
					// also runs ChangeHorseBackCall and its show animation and sound.
					HorseChangeClicked(m_PlayerRealtime.horse_ID, true);
				}
				break;
			
			case ShopModelType.Player:
				if(!GameSystemSetting.ShouldShowShopPlayerModel())
					return;
				
				renderCamera.gameObject.SetActiveRecursively(true);
				
				modelPlayerParent.SetActiveRecursively(true);
				if(modelPlayer != null)
				{
					InitPlayerPos();
	
					rotateScript.SetCtrlPlayer(modelPlayer,null);
					
					playerAnimator.Play(AnimationType.Idle_01.ToString(),false,false);
					playerAnimator.Play(AnimationType.CoatShow.ToString(),false,true);
					
					MyPlayerRealtimeData m_PlayerRealtime = MyPlayerLoader.GetMyPlayerRealtimeData();
					// ClothesChangeClicked ignores IDs equal to the recorded ones, so these calls
					// only rebuild clothes whose IDs changed since the last change or build.
					ClothesChangeClicked(ClothesType.Head, m_PlayerRealtime.head_ID);
					ClothesChangeClicked(ClothesType.Body, m_PlayerRealtime.body_ID);
					ClothesChangeClicked(ClothesType.Pants, m_PlayerRealtime.pant_ID);
				}
				break;
			
			case ShopModelType.NPCman:
				if(!GameSystemSetting.ShouldShowCharacterModel())
					return;
				
				renderCamera.gameObject.SetActiveRecursively(true);
				
				modelNpcParent.SetActiveRecursively(true);
				if(modelNpc != null)
				{
					InitNpcPos();
					rotateScript.SetCtrlPlayer(modelNpc,null);
					if(npcAnimator != null)
						npcAnimator.Play(GetNpcIdleAnimation(curAnimalType).ToString(),false,false);
				}
				break;
			
			case ShopModelType.Weapon:
				if(!GameSystemSetting.ShouldShowShopWeaponModel())
					return;
				
				renderCamera.gameObject.SetActiveRecursively(true);
				
				modelGunParent.SetActiveRecursively(true);
				modelKnifeParent.SetActiveRecursively(true);
				break;
				
			// Supply and Box have no feature check and also turn on the light. Only the group
			// roots are set active here, so their child models stay off until SupplayChangeClicked
			// or BoxChangeClicked picks one.
			case ShopModelType.Supply:
				renderCamera.gameObject.SetActiveRecursively(true);
				renderLight.gameObject.SetActiveRecursively(true);
				
				modelBloodParent.active = true;
				modelBulletParent.active = true;
				break;
				
			case ShopModelType.Box:
				renderCamera.gameObject.SetActiveRecursively(true);
				renderLight.gameObject.SetActiveRecursively(true);
				
				modelBoxParent.active = true;
				break;
		}
		currentType = type;
	}
	
	/// <summary>
	/// Puts the model back at its anchor's origin with no rotation and unit scale, undoing changes
	/// made during earlier previewing.
	/// </summary>
	void InitHorsePos()
	{
		modelHorse.transform.localPosition = new Vector3(0f,0f,0f);
		modelHorse.transform.localRotation = Quaternion.identity;
		modelHorse.transform.localScale = Vector3.one;
	}
	
	void InitPlayerPos()
	{
		modelPlayer.transform.localPosition =  new Vector3(0f,0f,0f);
		modelPlayer.transform.localRotation = Quaternion.identity;
		modelPlayer.transform.localScale = Vector3.one;
	}
	
	void InitNpcPos()
	{
		modelNpc.transform.localPosition =  new Vector3(0f,0f,0f);
		modelNpc.transform.localRotation = Quaternion.identity;
		modelNpc.transform.localScale = Vector3.one;
	}
	                                            
	/// <summary>
	/// Which model turns depends on the last SetCtrlPlayer call; that call is made for the player
	/// and NPC models.
	/// </summary>
	public void OnDrag(Vector2 delta)
	{
		rotateScript.OnDrag(delta);
	}
	
	public RenderTexture GetModelTexture()
	{
		return renderToTexture.GetRenderTexture();
	}

	public void DestroyTexture()
	{
		renderToTexture.DestroyTexture();
	}

	/// <summary>
	/// Waits for the generator to build the character from the worn head, body and pant config,
	/// then takes the model and adds the animation component. UIModelLayer has already been set
	/// because Start assigns it before starting this coroutine.
	/// </summary>
	IEnumerator GenneratePlayer()
	{
		MyPlayerRealtimeData m_PlayerRealtime = MyPlayerLoader.GetMyPlayerRealtimeData();
		
		string config = CharacterGenerate.GetCowBoyConfig(m_PlayerRealtime.head_ID,m_PlayerRealtime.body_ID,m_PlayerRealtime.pant_ID);
		
		yield return StartCoroutine(m_pCharacterGenerate.GenerateCommonCharacter(config));
		
		modelPlayer = m_pCharacterGenerate.GetCommonCharacter(config, AnimalType.Null);
		playerAnimator = modelPlayer.AddComponent<AnimationIgnoreTimescale>();

		Transform[] trans = modelPlayer.GetComponentsInChildren<Transform>();
		for(int i = 0; i < trans.Length; ++i)
		{
			Transform tempTran = trans[i];
			tempTran.gameObject.layer = UIModelLayer;
		}

		// In Unity, reading renderer.material gives a per-renderer material instance, so the
		// shader swap does not touch the shared material.
		SkinnedMeshRenderer[] skinRenders = modelPlayer.GetComponentsInChildren<SkinnedMeshRenderer>();
		for(int i = 0 ; i < skinRenders.Length; ++i)
		{
			SkinnedMeshRenderer render = skinRenders[i];
			render.useLightProbes = false;
			render.updateWhenOffscreen = true;
			render.material.shader = selfShader;
		}
		
		modelPlayer.transform.parent = modelPlayerParent.transform;
		modelPlayer.transform.localPosition = Vector3.zero;
		modelPlayer.transform.localRotation = Quaternion.identity;
		modelPlayer.transform.localScale = Vector3.one;
		// The model is left inactive; SetModelType(Player) later turns it on by activating its
		// parent recursively.
		modelPlayer.SetActiveRecursively(false);
		
		// These overwrite any IDs recorded by ClothesChangeClicked while this coroutine was
		// waiting.
		currentHeadID = m_PlayerRealtime.head_ID;
		currentBodyID = m_PlayerRealtime.body_ID;
		currentPantID = m_PlayerRealtime.pant_ID;
		
		generatePlayerFinish = true;
	}
	
	IEnumerator GennerateHorse()
	{
		// The horse is chosen from the player's stored horse_ID, and its config comes from that
		// horse's src_index.
		HorseOriData horseData = HorseLoader.GetHorseOriDataID(MyPlayerLoader.GetMyPlayerOriData().horse_ID);
		
		string config = CharacterGenerate.GetHorseConfig(horseData.src_index);
		
		yield return StartCoroutine(m_pCharacterGenerate.GenerateHorse());
		
		modelHorse = m_pCharacterGenerate.GetHorseGO(config);
		horseAnimator = modelHorse.AddComponent<AnimationIgnoreTimescale>();
		
		Transform[] trans = modelHorse.GetComponentsInChildren<Transform>();
		for(int i = 0; i < trans.Length; ++i)
		{
			Transform tempTran = trans[i];
			tempTran.gameObject.layer = UIModelLayer;
		}
		
		modelHorse.transform.parent = modelHorseParent.transform;
		modelHorse.transform.localPosition = Vector3.zero;
		modelHorse.transform.localRotation = Quaternion.identity;
		modelHorse.transform.localScale = Vector3.one;
		
		SkinnedMeshRenderer[] skins = modelHorse.GetComponentsInChildren<SkinnedMeshRenderer>();
		for(int i = 0; i < skins.Length; ++i)
		{
			SkinnedMeshRenderer render = skins[i];
			render.useLightProbes = false;
			render.updateWhenOffscreen = true;
			render.material.shader = selfShader;
		}

		modelHorse.SetActiveRecursively(false);
		currentHorseID = MyPlayerLoader.GetMyPlayerRealtimeData().horse_ID;

		generateHorseFinish = true;
	}
	
	/// <summary>
	/// Checks GunReady once per frame and passes the gun instance to the callback when it is ready;
	/// no callback means the object is fetched by nobody.
	/// </summary>
	IEnumerator GenerateGun(int ID, GeneratFinishedOneDelegate FinishedBackCall = null)
	{
		string prefabName = CharacterGenerate.GetGunResourceName(ID);
		while(!m_pCharacterGenerate.GunReady(prefabName))
		{
			yield return null;
		}
		
		if( FinishedBackCall != null )
			FinishedBackCall(m_pCharacterGenerate.GetGunGO(prefabName));
	}

	IEnumerator GenerateKnife(int ID, GeneratFinishedOneDelegate FinishedBackCall = null)
	{
		KnifeOriData info = KnifeLoader.GetKnifeOriData(ID);
		// The knife's resource name is looked up in MyString.KnifeName using the knife's source
		// index.
		string prefabName = MyString.KnifeName[info.knife_src_index];
		
		while(!m_pCharacterGenerate.KnifeReady(prefabName))
		{
			yield return null;
		}
		
		if( FinishedBackCall != null )
			FinishedBackCall(m_pCharacterGenerate.GetKnifeGO(prefabName));
	}

	/// <summary>
	/// The callback receives the animal type that was requested, not the current one, so
	/// NpcGenerateBackCall can detect a result that arrives after the selection has changed.
	/// </summary>
	IEnumerator GenerateNpc(NpcParam param)
	{
		string config = CharacterGenerate.GetCommonCharacterConfig(param.animalType);
		
		yield return StartCoroutine(m_pCharacterGenerate.GenerateCommonCharacter(config));
		
		if(param.FinishedBackCall != null)
			param.FinishedBackCall(param.animalType, m_pCharacterGenerate.GetCommonCharacter(config, param.animalType));
	}

	public bool GennerateFinished()
	{
		return true;
	}
	
	//player data operation
	public void HorseChangeClicked(int ID, bool enforce = false)
	{
		// These early returns happen before currentHorseID is assigned, so a selection made while
		// the horse is disabled or still loading is not recorded.
		if(!GameSystemSetting.ShouldShowShopHorseModel())
			return;
		
		if(modelHorse == null)
			return;
		
		if(currentHorseID == ID && !enforce)
			return;
		
		currentHorseID = ID;
		m_pCharacterGenerate.ChangeHorseMaterial(modelHorse,CharacterGenerate.GetHorseConfig(HorseLoader.GetHorseOriDataID(ID).src_index),
        new CharacterGenerate.ChangeHorseBackcall(ChangeHorseBackCall));
	}
	
	/// <summary>
	/// Runs for the renderer whose material was replaced. It plays the show animation and sound
	/// only when the horse is visible and show is not already playing.
	/// </summary>
	public void ChangeHorseBackCall(SkinnedMeshRenderer skinMesh)
	{
		skinMesh.useLightProbes = false;
		skinMesh.updateWhenOffscreen = true;
		skinMesh.material.shader = selfShader;
		
		if(modelHorse.gameObject.active)
		{
			if(!horseAnimator.IsPlaying(AnimationType.show.ToString()))
			{
				horseAnimator.Play(AnimationType.show.ToString(),false,true);
				AudioController.GetInstance().PlaySound(AudioName.horse_up,1);
			}
		}
	}
	
	/// <summary>
	/// The ID is recorded before the feature and model checks, so the getters reflect the selection
	/// even when nothing is redrawn. A ClothesType outside these three cases gets no repeat check.
	/// </summary>
	public void ClothesChangeClicked(ClothesType type, int ID)
	{
		switch(type)
		{
			case ClothesType.Head:
				if(currentHeadID == ID)
					return;
				
				currentHeadID = ID;
				break;
			case ClothesType.Body:
				if(currentBodyID == ID)
					return;
				
				currentBodyID = ID;
				break;
			case ClothesType.Pants:
				if(currentPantID == ID)
					return;
				
				currentPantID = ID;
				break;
		}

		if(!GameSystemSetting.ShouldShowShopPlayerModel())
			return;

		if(modelPlayer == null)
			return;
		
		m_pCharacterGenerate.ChangePlayerClothes(modelPlayer, type, ID,(LayerMask)UIModelLayer,
            new CharacterGenerate.ChangePlayerClothesBackcall(ChangeClotheBackCall));
	}
	
	public int GetHeadID()
	{
		return currentHeadID;
	}
	
	public int GetBodyID()
	{
		return currentBodyID;
	}
	
	public int GetPantID()
	{
		return currentPantID;
	}
	
	/// <summary>
	/// Called for each renderer that a clothes change replaces. It applies the same shader settings
	/// as the initial build and starts CoatShow only if it is not already playing, so quick
	/// successive changes do not restart it.
	/// </summary>
	public void ChangeClotheBackCall(SkinnedMeshRenderer render)
	{
		render.useLightProbes = false;
		render.updateWhenOffscreen = true;
		render.material.shader = selfShader;
		
		if(modelPlayer.gameObject.active)
		{
			if(!playerAnimator.IsPlaying(AnimationType.CoatShow.ToString()))
				playerAnimator.Play(AnimationType.CoatShow.ToString(),false,true);
		}
	}
	
	WeaponType curWeaponType;
	/// <summary>
	/// -1 makes the first selection always miss the repeat check and start a load.
	/// </summary>
	int curWeaponID = -1;
	public void WeaponChangeClicked(WeaponType weaponType, int ID)
	{
		if(!GameSystemSetting.ShouldShowShopWeaponModel())
			return;
		
		// Reselecting the current weapon only reshows it. If it is still loading, modelWeapon is
		// null and the pending callback will place it.
		if(weaponType == curWeaponType && curWeaponID == ID)
		{
			if(modelWeapon != null)
				modelWeapon.gameObject.SetActiveRecursively(true);
			return;
		}
		
		// The old model is destroyed before the new load starts. Only the three weapon types below
		// start a load; any other type is just recorded.
		if(modelWeapon != null)
		{
			Destroy(modelWeapon);
			modelWeapon = null;
		}
		
		curWeaponType = weaponType;
		curWeaponID = ID;
		switch(curWeaponType)
		{
			case WeaponType.Gun_Short:
			case WeaponType.Gun_Long:
				StartCoroutine(GenerateGun(ID, WeaponBackCallFor(weaponType, ID)));
				break;
			case WeaponType.Knife:
				StartCoroutine(GenerateKnife(ID, WeaponBackCallFor(weaponType, ID)));
				break;
		}
	}

	/// <summary>
	/// The closure captures the requested type and ID. For example, if gun 3 is clicked and then
	/// gun 5 before 3 is ready, the callback for 3 sees ID 3 ≠ 5 and destroys its model. If gun 3,
	/// then knife 7, then gun 3 are clicked, the first gun-3 result is placed, and the second one
	/// finds modelWeapon set and is destroyed.
	/// </summary>
	private GeneratFinishedOneDelegate WeaponBackCallFor(WeaponType weaponType, int ID)
	{
		return delegate(GameObject model)
		{
			if(weaponType == curWeaponType && ID == curWeaponID && modelWeapon == null)
				WeaponGenerateBackCall(model);
			else if(model != null)
				Destroy(model);
		};
	}

	/// <summary>
	/// Takes ownership of the delivered model and styles it for the preview. Only the root object's
	/// layer is set here.
	/// </summary>
	void WeaponGenerateBackCall(GameObject model)
	{
		switch(curWeaponType)
		{
			case WeaponType.Gun_Short:
			case WeaponType.Gun_Long:
			{
				modelWeapon = model;
                modelWeapon.layer = UIModelLayer;
                modelWeapon.renderer.material.shader = selfShader;
					
				GunOriData info = GunLoader.GetGunOriData(curWeaponID);

				modelWeapon.renderer.material.SetColor("_Color", new Color(0.8085937500f,0.8085937500f,0.8085937500f,1.0000000000f));
				modelWeapon.renderer.material.SetColor("_HighLightColor",new Color(0.4101562500f,0.2304687500f,0.1210937500f,1.0000000000f));
				modelWeapon.renderer.material.SetFloat("_PowValue",7.5f);
				modelWeapon.renderer.material.SetVector("_LightDir",new Vector4(-1.95f,0.82f,-2.17f,0f));
				modelWeapon.renderer.material.SetColor("_LightColor",new Color(0.6601562500f,0.3750000000f,0.1093750000f,1.0000000000f));
				modelWeapon.renderer.material.SetColor("_RimColor",new Color(0.2929687500f,0.5585937500f,0.9960937500f,1.0000000000f));

				switch((GunType)info.gun_type)
				{
					// A double gun is shown by cloning the model as a child of itself, offset by
					// the second-gun position and rotation tables.
					case GunType.DoubleGun:
					{
						GameObject gun = Instantiate(model) as GameObject;
						gun.transform.parent = modelWeapon.transform;
						gun.transform.localPosition = GameRegion.GunUIPos2[curWeaponID / 11];
						gun.transform.localEulerAngles = GameRegion.GunUIRot2[curWeaponID / 11];
						break;
					}
				}
				
				{
					// The anchor itself moves to a table row chosen by integer division: ID 25 /
					// 11 gives row 2. The weapon then sits at the anchor's origin.
					modelGunParent.transform.localPosition = GameRegion.GunUIPos[curWeaponID / 11];
					modelGunParent.transform.localEulerAngles = GameRegion.GunUIRot[curWeaponID / 11];
					
					modelWeapon.transform.parent = modelGunParent.transform;
					modelWeapon.transform.localPosition = new Vector3(0,0,0);
					modelWeapon.transform.localEulerAngles = Vector3.zero;
				}
				break;
			}
			case WeaponType.Knife:
			{
				modelWeapon = model;

                modelWeapon.layer = UIModelLayer;
                modelWeapon.renderer.material.shader = selfShader;
				
				modelWeapon.transform.parent = modelKnifeParent.transform;
				modelWeapon.transform.localPosition = Vector3.zero;
				modelWeapon.transform.localRotation = Quaternion.identity;

				break;
			}
		}
	}

	SupplyType curSupplyType;
	int curSupplayID = -1;
	/// <summary>
	/// Both supply groups are cleared back to their roots on every call, then one child group is
	/// enabled. For blood, ID 0 selects the small model and any other ID selects the large one. The
	/// item's Rotate component, if present, has ResetState called.
	/// </summary>
	public void SupplayChangeClicked(SupplyType supplyType, int ID)
	{
		curSupplyType = supplyType;
		curSupplayID = ID;

		modelBulletParent.SetActiveRecursively(false);
		modelBulletParent.active = true;
		modelBloodParent.SetActiveRecursively(false);
		modelBloodParent.active = true;
		switch(curSupplyType)
		{
			case SupplyType.Blood:
				if(ID == 0)
				{
					modelMinBloodParent.SetActiveRecursively(true);
					
					Rotate script = modelMinBlood.GetComponent<Rotate>();
					if(script != null)
					{
						script.ResetState();
					}
				}
				else
				{
					Rotate script = modelMaxBlood.GetComponent<Rotate>();
					if(script != null)
					{
						script.ResetState();
					}
					modelMaxBloodParent.SetActiveRecursively(true);
				}
				break;
			case SupplyType.Bullet:
			{
				BulletOriData bulletData = BulletLoader.GetBulletOriData(ID);
				// The bullet group is chosen from the loader's bullet_type, not from the ID
				// itself.
				switch((BulletType)bulletData.bullet_type)
				{
					case BulletType.Pistol:
						modelPistolBulletParent.SetActiveRecursively(true);

						Rotate script = modelPistolBullet.GetComponent<Rotate>();
						if(script != null)
						{
							script.ResetState();
						}
						break;
					case BulletType.Shotgun:
						modelShotgunBulletParent.SetActiveRecursively(true);

						Rotate script2 = modelShotgunBullet.GetComponent<Rotate>();
						if(script2 != null)
						{
							script2.ResetState();
						}
						break;
					case BulletType.Rilfe:
						modelRilfeBulletParent.SetActiveRecursively(true);

						Rotate script3 = modelRilfeBullet.GetComponent<Rotate>();
						if(script3 != null)
						{
							script3.ResetState();
						}
						break;
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Clears all box children back to the root and leaves the choice of box to uiBoxCtrl.
	/// </summary>
	public void BoxChangeClicked(int ID)
	{
		modelBoxParent.SetActiveRecursively(false);
		modelBoxParent.active = true;
		
		uiBoxCtrl.SetCurrentBox(ID);
	}
	
	AnimalType curAnimalType;
	public void NpcChanged(AnimalType animalType)
	{
		if(!GameSystemSetting.ShouldShowCharacterModel())
			return;
		
		// If the same animal is requested while its model is still loading, modelNpc is null, so
		// the load is restarted.
		if(curAnimalType == animalType && modelNpc != null)
		{
			modelNpc.gameObject.SetActiveRecursively(true);
			return;
		}
		
		curAnimalType = animalType;
		
		if(modelNpc != null)
		{
			DestroyImmediate(modelNpc);
			modelNpc = null;
		}
		
		// StopCoroutine with a name stops coroutines started by that same name, which is why
		// GenerateNpc is started with the string form and a single NpcParam argument.
		StopCoroutine("GenerateNpc");
		StartCoroutine("GenerateNpc", new NpcParam(curAnimalType, NpcGenerateBackCall));
	}
	
	/// <summary>
	/// Finishes a generated NPC. It puts all transforms on the UI layer, swaps shaders, adds the
	/// animator with the idle animation for the animal, parents the model to the anchor at its
	/// origin, and hands it to rotateScript.
	/// </summary>
	void NpcGenerateBackCall(AnimalType animalType, GameObject model)
	{
		//为了避免UI上面的人物和下面设置的不是同一个，这里判断一下NPC类型
		if(animalType != curAnimalType)
		{
			Destroy(modelNpc);
			return;
		}

		modelNpc = model;

		Transform[] trans = modelNpc.GetComponentsInChildren<Transform>();
		for(int i = 0; i < trans.Length; ++i)
		{
			Transform tempTran = trans[i];
			tempTran.gameObject.layer = UIModelLayer;
		}
		
		SkinnedMeshRenderer[] skinRenders = modelNpc.GetComponentsInChildren<SkinnedMeshRenderer>();
		for(int i = 0 ; i < skinRenders.Length; ++i)
		{
			SkinnedMeshRenderer render = skinRenders[i];
			render.useLightProbes = false;
			render.updateWhenOffscreen = true;
			render.material.shader = selfShader;
		}
		
		npcAnimator = modelNpc.AddComponent<AnimationIgnoreTimescale>();
		AnimationType animType = GetNpcIdleAnimation(animalType);
		npcAnimator.Play(animType.ToString(), false, false);
		modelNpc.transform.parent = modelNpcParent.transform;
		modelNpc.transform.localPosition = Vector3.zero;
		modelNpc.transform.localRotation = Quaternion.identity;
		modelNpc.transform.localScale = Vector3.one;
		
		
		rotateScript.SetCtrlPlayer(modelNpc, null);
	}
	
	/// <summary>
	/// Chooses the idle animation from the animal's bone type. Idle_01 is the default for bone
	/// types not listed and for Lady animals other than Bid01, Bid02, Pro01 and Pro02.
	/// </summary>
	AnimationType GetNpcIdleAnimation(AnimalType animalType)
	{
		AnimationType animType = AnimationType.Idle_01; 
		
		ModelBonesType bonesType = ModelTypeConvert.ConvertAnimal2ModelBoneType(animalType);
		switch(bonesType)
		{
			case ModelBonesType.Cowboy:
				animType = AnimationType.Idle_01;
				break;
			case ModelBonesType.Horse:
				animType = AnimationType.horseRideIdle01_horse;
				break;
			case ModelBonesType.NPC:
				animType = AnimationType.Idle_01;
				break;
			case ModelBonesType.Cheetah:
			case ModelBonesType.Bear:
			case ModelBonesType.Wolf:
			case ModelBonesType.Deer:
			case ModelBonesType.Fox:
				animType = AnimationType.idle01;
				break;
			case ModelBonesType.Lady:
				switch(animalType)
				{
					case AnimalType.Bid01:
					case AnimalType.Bid02:
						animType = AnimationType.idle01_bid;
						break;
					case AnimalType.Pro01:
						animType = AnimationType.idle01_pro01;
						break;
					case AnimalType.Pro02:
						animType = AnimationType.idle01_pro02;
						break;
				}
				break;
		}
		
		return animType;
	}
}
