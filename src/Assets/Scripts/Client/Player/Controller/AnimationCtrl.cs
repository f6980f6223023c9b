/*
 * Drives the legacy Unity Animation component of one character model, which may be a player, NPC,
 * horse, lady, zombie or animal. InitAnimationName must run once before anything else, because it
 * fills the shared enum-to-name map that every lookup here uses. InitAnmation then binds a model
 * and, by its bone type, adds reversed or head-only clip copies and sets upper-body mixing, wrap
 * modes, layers and events, in that order. Callers then start clips through the PlayAnimation
 * overloads, which file each clip into one of two tracked slots: clips on MoveLayer go to
 * currentAnimationType, and all others go to currentAnimationTypeLayer1. The finish, stop, speed
 * and store/recover methods read those slots, and Update props up the upper-body clip's weight
 * during cross-fades when weight rectification is active.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationCtrl : MonoBehaviour
{
	/// <summary>
	/// Set by InitAnmation. Its UpHalfBody and HorseHeadTransform are used as mixing roots, and it
	/// is handed to every AnimationEventsListener this class adds.
	/// </summary>
	[HideInInspector]
	public Player player;
	/// <summary>
	/// The model whose Animation component every method here drives. It is null until InitAnmation
	/// runs, so any call made before then fails.
	/// </summary>
	[HideInInspector]
	public GameObject charactorHolder;
	/// <summary>
	/// The last clip started through PlayAnimationFinal whose state is on MoveLayer.
	/// StopAnimationLayer0, IsAnimationFinish and the store/recover pair read it.
	/// </summary>
	private AnimationType currentAnimationType;
	/// <summary>
	/// The last clip started through PlayAnimationFinal on any layer other than MoveLayer. On
	/// models whose clips were never moved to MoveLayer, every clip lands here.
	/// </summary>
	private AnimationType currentAnimationTypeLayer1;
	/// <summary>
	/// InitAnmation sets this to true only for NPC and Cowboy models and never sets it back to
	/// false. It gates whether PlayAnimationFinal can switch on weightRectify.
	/// </summary>
	private bool enableWeightRectify;
	/// <summary>
	/// While true, Update tops up curAniState's weight each frame. Update clears it once that
	/// weight reaches 1.
	/// </summary>
	private bool weightRectify;
	/// <summary>
	/// The state being faded in when weight rectification started. Update raises its weight so the
	/// combined weight of the old and new clips stays above 1.
	/// </summary>
	private AnimationState curAniState;
	/// <summary>
	/// Snapshots taken by StoreAnimationState and read by RecoverAnimation. A slot whose type is
	/// the zero value at store time keeps its previous flag.
	/// </summary>
	private bool IsPlayingLayer0;
	private bool IsPlayingLayer1;
	/// <summary>
	/// Clip types that must play backwards. PlayAnimationFinal forces a negative speed for any type
	/// in this list. AddAnimationClip fills it, and InitAnmation clears it first so a new model
	/// starts empty.
	/// </summary>
	private List<AnimationType> aniPlayBackList = new List<AnimationType>();
	/// <summary>
	/// Layer given to locomotion clips in SetAnimationLayer. Unity blends higher layers over lower
	/// ones, so upper-body clips on the default layer 0 override these wherever they share bones.
	/// </summary>
	private int MoveLayer = -1;
	/// <summary>
	/// Upper-body clips that were still playing when a newer one cross-faded in. Update adds up
	/// their weights and drops each one once it stops playing.
	/// </summary>
	private List<AnimationType> playingPreAnimation = new List<AnimationType>();
	/// <summary>
	/// Shared by all instances and filled once by InitAnimationName. Every indexer lookup below
	/// throws KeyNotFoundException if that method has not run.
	/// </summary>
	public static Dictionary<AnimationType, string> AnimationNames = new Dictionary<AnimationType, string>();
	/// <summary>
	/// Public timing values kept for other code to read. No method in this class reads any of them.
	/// </summary>
	public static float PullInPistol_01_time = 0.25f;
	public static float PullOutPistol_01_time = 0.16666667f;
	public static float PullInPistol_02_time = 0.32142857f;
	public static float PullOutPistol_02_time = 0.17857143f;
	public static float bothHandsPullIn_01_time = 0.20833333f;
	public static float bothHandsPullOut_01_time = 0.20833333f;
	public static float bothHandsPullIn_02_time = 0.29166666f;
	public static float bothHandsPullOut_02_time = 0.20833333f;
	public static float rifePullgun_02_time = 0.13157895f;
	public static float rifePullIngun_02_time = 0.18421052f;
	public static float rifePullgun_01_time = 0.14285715f;
	public static float rifePullIngun_01_time = 0.17142858f;
	public static float rShootTime = 0f;
	public static float mShootTimeS = 0f;
	public static float mShootTimeR = 0f;
	public static float dShootTime1 = 0f;
	public static float dShootTime2 = 0.46153846f;
	public static float KnifeHitTime1 = 0.1369863f;
	public static float KnifeHitTime2 = 0.47945204f;
	public static float rightHandReloadTime = 1.6666666f;
	public static float bothHandReloadTime = 2.6666667f;
	public static float longGunReloadTime = 1.8666667f;
	public static float QuickDrawPullOutTime = 0.04054054f;
	public static float QuickDrawShootTime = 0.2027027f;
	public static float QuickDrawPullInTime = 0.9459459f;
	public static float zombiesAttackHit1 = 0.27272728f;
	public static float zombiesAttackHit2 = 0.45454547f;
	public static float zombiesCrawlAttackHit = 0.6f;
	public static float OgreAttackHit = 0.39583334f;
	public static float OgreBossAttackHit = 0.39583334f;
	public static float cheetahAttackHit = 0.4f;
	public static float wolfAttackHit = 0.26f;
	public static float bearAttackHit = 0.475f;

	/// <summary>
	/// Maps every AnimationType value to its own ToString text, which must match the clip names on
	/// the models. Dictionary.Add throws on a duplicate key, so a second call fails on the first
	/// value.
	/// </summary>
	public static void InitAnimationName()
	{
		AnimationType[] values = (AnimationType[])System.Enum.GetValues(typeof(AnimationType));
		AnimationType[] array = values;
		foreach (AnimationType animationType in array)
		{
			AnimationNames.Add(animationType, animationType.ToString());
		}
	}

	/// <summary>
	/// Call once per model after InitAnimationName. The steps must run in this order:
	/// AddAnimationClip creates the reversed and head-only states that SetMixAnimation,
	/// SetAnimationLayer and AddAnimationEvent then look up by name, such as walk_back.
	/// </summary>
	public void InitAnmation(Player _player, GameObject model, ModelBonesType type, AnimalType animalType)
	{
		player = _player;
		charactorHolder = model;
		model.animation.playAutomatically = false; //关闭自动播放animation动画
		// The list is rebuilt by AddAnimationClip below, so clearing it drops reversed types left
		// over from an earlier model.
		aniPlayBackList.Clear();
		// Only these two bone types get cross-fade weight correction. For every other type,
		// PlayAnimationFinal never starts weightRectify.
		if (type == ModelBonesType.NPC || type == ModelBonesType.Cowboy)
		{
			enableWeightRectify = true;
		}
		AddAnimationClip(type);
		SetMixAnimation(type);
		SetAnimationWrapMode(type);
		SetAnimationLayer(type);
		AddAnimationEvent(type, animalType);
	}

	/// <summary>
	/// Registers extra states that reuse an existing clip under a new name. Each source clip, such
	/// as rightHandsPullOut_01, must already exist on the model, or the indexer returns null and
	/// reading .clip throws. The three switches run one after another, so a Cowboy gets the first
	/// and third blocks and an NPC only the first.
	/// </summary>
	private void AddAnimationClip(ModelBonesType type)
	{
		string text = string.Empty;
		switch (type)
		{
		// The pull-in states play their pull-out clip backwards at speed -1. They go into
		// aniPlayBackList so that PlayAnimationFinal keeps their speed negative whatever speed a
		// caller passes.
		case ModelBonesType.Cowboy:
		case ModelBonesType.NPC:
			text = AnimationNames[AnimationType.rightHandsPullIn_01];
			charactorHolder.animation.AddClip(charactorHolder.animation[AnimationNames[AnimationType.rightHandsPullOut_01]].clip, text);
			charactorHolder.animation[text].wrapMode = WrapMode.Default;
			charactorHolder.animation[text].speed = -1f;
			charactorHolder.animation[text].weight = 1f;
			aniPlayBackList.Add(AnimationType.rightHandsPullIn_01);
			text = AnimationNames[AnimationType.bothHandsPullIn_01];
			charactorHolder.animation.AddClip(charactorHolder.animation[AnimationNames[AnimationType.bothHandsPullOut_01]].clip, text);
			charactorHolder.animation[text].wrapMode = WrapMode.Default;
			charactorHolder.animation[text].speed = -1f;
			charactorHolder.animation[text].weight = 1f;
			aniPlayBackList.Add(AnimationType.bothHandsPullIn_01);
			text = AnimationNames[AnimationType.rifePullIngun_01];
			charactorHolder.animation.AddClip(charactorHolder.animation[AnimationNames[AnimationType.rifePullgun_01]].clip, text);
			charactorHolder.animation[text].wrapMode = WrapMode.Default;
			charactorHolder.animation[text].speed = -1f;
			charactorHolder.animation[text].weight = 1f;
			aniPlayBackList.Add(AnimationType.rifePullIngun_01);
			// walk_back is the walk clip played in reverse and looped. It is also the state
			// SetAnimationLayer moves onto MoveLayer and AddPlayerWalkEvent reads.
			text = AnimationNames[AnimationType.walk_back];
			charactorHolder.animation.AddClip(charactorHolder.animation[AnimationNames[AnimationType.walk]].clip, text);
			charactorHolder.animation[text].wrapMode = WrapMode.Loop;
			charactorHolder.animation[text].speed = -1f;
			aniPlayBackList.Add(AnimationType.walk_back);
			break;
		case ModelBonesType.Horse:
			break;
		}

		switch (type)
		{
		// The horse gets head-only copies of its turn and transition clips. AddMixingTransform
		// limits each copy to HorseHeadTransform and its children, so the head can turn over
		// whatever body clip is playing. These states are not reversed and stay out of
		// aniPlayBackList.
		case ModelBonesType.Horse:
			text = AnimationNames[AnimationType.horseTurnLeftHead_horse];
			charactorHolder.animation.AddClip(charactorHolder.animation[AnimationNames[AnimationType.horseTurnLeft_horse]].clip, text);
			charactorHolder.animation[text].wrapMode = WrapMode.Loop;
			charactorHolder.animation[text].speed = 1f;
			charactorHolder.animation[text].weight = 1f;
			charactorHolder.animation[text].AddMixingTransform(player.HorseHeadTransform);
			text = AnimationNames[AnimationType.horseTurnRightHead_horse];
			charactorHolder.animation.AddClip(charactorHolder.animation[AnimationNames[AnimationType.horseTurnRight_horse]].clip, text);
			charactorHolder.animation[text].wrapMode = WrapMode.Loop;
			charactorHolder.animation[text].speed = 1f;
			charactorHolder.animation[text].weight = 1f;
			charactorHolder.animation[text].AddMixingTransform(player.HorseHeadTransform);
			text = AnimationNames[AnimationType.IdleForTransitionHead_horse];
			charactorHolder.animation.AddClip(charactorHolder.animation[AnimationNames[AnimationType.IdleForTransition_horse]].clip, text);
			charactorHolder.animation[text].wrapMode = WrapMode.Once;
			charactorHolder.animation[text].speed = 1f;
			charactorHolder.animation[text].weight = 1f;
			charactorHolder.animation[text].AddMixingTransform(player.HorseHeadTransform);
			break;
		}

		switch (type)
		{
		// Cowboys also get reversed pull-in states for the _02 and _02_r variants, built the same
		// way as the _01 ones above. SetMixAnimation later changes their wrap mode from Default to
		// Once.
		case ModelBonesType.Cowboy:
			text = AnimationNames[AnimationType.bothHandsPullIn_02_r];
			charactorHolder.animation.AddClip(charactorHolder.animation[AnimationNames[AnimationType.bothHandsPullOut_02_r]].clip, text);
			charactorHolder.animation[text].wrapMode = WrapMode.Default;
			charactorHolder.animation[text].speed = -1f;
			charactorHolder.animation[text].weight = 1f;
			aniPlayBackList.Add(AnimationType.bothHandsPullIn_02_r);
			text = AnimationNames[AnimationType.rightHandsPullIn_02_r];
			charactorHolder.animation.AddClip(charactorHolder.animation[AnimationNames[AnimationType.rightHandsPullOut_02_r]].clip, text);
			charactorHolder.animation[text].wrapMode = WrapMode.Default;
			charactorHolder.animation[text].speed = -1f;
			charactorHolder.animation[text].weight = 1f;
			aniPlayBackList.Add(AnimationType.rightHandsPullIn_02_r);
			text = AnimationNames[AnimationType.rifePullIngun_02_r];
			charactorHolder.animation.AddClip(charactorHolder.animation[AnimationNames[AnimationType.rifePullgun_02_r]].clip, text);
			charactorHolder.animation[text].wrapMode = WrapMode.Default;
			charactorHolder.animation[text].speed = -1f;
			charactorHolder.animation[text].weight = 1f;
			aniPlayBackList.Add(AnimationType.rifePullIngun_02_r);
			text = AnimationNames[AnimationType.rightHandsPullIn_02];
			charactorHolder.animation.AddClip(charactorHolder.animation[AnimationNames[AnimationType.rightHandsPullOut_02]].clip, text);
			charactorHolder.animation[text].wrapMode = WrapMode.Default;
			charactorHolder.animation[text].speed = -1f;
			charactorHolder.animation[text].weight = 1f;
			aniPlayBackList.Add(AnimationType.rightHandsPullIn_02);
			text = AnimationNames[AnimationType.bothHandsPullIn_02];
			charactorHolder.animation.AddClip(charactorHolder.animation[AnimationNames[AnimationType.bothHandsPullOut_02]].clip, text);
			charactorHolder.animation[text].wrapMode = WrapMode.Default;
			charactorHolder.animation[text].speed = -1f;
			charactorHolder.animation[text].weight = 1f;
			aniPlayBackList.Add(AnimationType.bothHandsPullIn_02);
			text = AnimationNames[AnimationType.rifePullIngun_02];
			charactorHolder.animation.AddClip(charactorHolder.animation[AnimationNames[AnimationType.rifePullgun_02]].clip, text);
			charactorHolder.animation[text].wrapMode = WrapMode.Default;
			charactorHolder.animation[text].speed = -1f;
			charactorHolder.animation[text].weight = 1f;
			aniPlayBackList.Add(AnimationType.rifePullIngun_02);
			break;
		case ModelBonesType.NPC:
			break;
		}
	}

	/// <summary>
	/// Sets wrap mode, weight and upper-body masking on existing states. This must run after
	/// AddAnimationClip, because it overwrites that method's Default wrap modes on the pull-in
	/// states with Once. If player is null it returns before touching any state.
	/// </summary>
	private void SetMixAnimation(ModelBonesType type)
	{
		if (player == null)
		{
			return;
		}
		string text = null;
		switch (type)
		{
		case ModelBonesType.Cowboy:
		case ModelBonesType.NPC:
			// Each AddMixingTransform(player.UpHalfBody) limits that clip to the upper body, so it
			// layers over walking or riding. Clips set up without it, such as the horse idle
			// turns, knife clips and run_r/run_h, animate the whole body.
			text = AnimationNames[AnimationType.beHit];
			charactorHolder.animation[text].wrapMode = WrapMode.Once;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			// Pull-outs and shots use ClampForever, which holds the last frame and keeps the state
			// playing. For these clips IsAnimationFinish has to rely on normalizedTime rather than
			// IsPlaying. Pull-ins use Once and stop at their end.
			text = AnimationNames[AnimationType.rightHandsPullOut_01];
			charactorHolder.animation[text].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.rightHandsPullIn_01];
			charactorHolder.animation[text].wrapMode = WrapMode.Once;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.bothHandsPullOut_01];
			charactorHolder.animation[text].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.bothHandsPullIn_01];
			charactorHolder.animation[text].wrapMode = WrapMode.Once;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.rifePullgun_01];
			charactorHolder.animation[text].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.rifePullIngun_01];
			charactorHolder.animation[text].wrapMode = WrapMode.Once;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.rightHandIdle_02];
			charactorHolder.animation[text].wrapMode = WrapMode.Loop;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.bothHandsIdle_01_ForTransition];
			charactorHolder.animation[text].wrapMode = WrapMode.Once;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.bothHandsIdle_02];
			charactorHolder.animation[text].wrapMode = WrapMode.Loop;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.rifeIdle_02];
			charactorHolder.animation[text].wrapMode = WrapMode.Loop;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.rifeIdle_01];
			charactorHolder.animation[text].wrapMode = WrapMode.Loop;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.rightHandShoot];
			charactorHolder.animation[text].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.bothHandsShootFront];
			charactorHolder.animation[text].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.rifeShootFront_R];
			charactorHolder.animation[text].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.rifeShootFront_S];
			charactorHolder.animation[text].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.horseSpeedDown];
			charactorHolder.animation[text].wrapMode = WrapMode.Default;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.horseTurnLeft];
			charactorHolder.animation[text].wrapMode = WrapMode.Loop;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.horseTurnRight];
			charactorHolder.animation[text].wrapMode = WrapMode.Loop;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.horseTurnLeft_idle];
			charactorHolder.animation[text].wrapMode = WrapMode.Loop;
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.horseTurnRight_idle];
			charactorHolder.animation[text].wrapMode = WrapMode.Loop;
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.horseIdleForTransition];
			charactorHolder.animation[text].wrapMode = WrapMode.Once;
			charactorHolder.animation[text].weight = 1f;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			text = AnimationNames[AnimationType.bothHandsReload];
			charactorHolder.animation[text].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[text].weight = 1f;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			text = AnimationNames[AnimationType.rightHandReload];
			charactorHolder.animation[text].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[text].weight = 1f;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			text = AnimationNames[AnimationType.rifeReload_R];
			charactorHolder.animation[text].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[text].weight = 1f;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			text = AnimationNames[AnimationType.knifeTakeIdle];
			charactorHolder.animation[text].wrapMode = WrapMode.Loop;
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.knifeAttack];
			charactorHolder.animation[text].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.run_r];
			charactorHolder.animation[text].wrapMode = WrapMode.Loop;
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.run_h];
			charactorHolder.animation[text].wrapMode = WrapMode.Loop;
			charactorHolder.animation[text].weight = 1f;
			break;
		case ModelBonesType.Horse:
			// The horse's own speed-down clip is masked to its head transform, and its turn idles
			// loop on the full body. horseFallOff_horse holds its last frame.
			text = AnimationNames[AnimationType.horseSpeedDown_horse];
			charactorHolder.animation[text].wrapMode = WrapMode.Default;
			charactorHolder.animation[text].speed = 1f;
			charactorHolder.animation[text].weight = 1f;
			charactorHolder.animation[text].AddMixingTransform(player.HorseHeadTransform);
			text = AnimationNames[AnimationType.horseTurnLeft_horse_idle];
			charactorHolder.animation[text].wrapMode = WrapMode.Loop;
			charactorHolder.animation[text].speed = 1f;
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.horseTurnRight_horse_idle];
			charactorHolder.animation[text].wrapMode = WrapMode.Loop;
			charactorHolder.animation[text].speed = 1f;
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.IdleForTransition_horse];
			charactorHolder.animation[text].wrapMode = WrapMode.Once;
			charactorHolder.animation[text].speed = 1f;
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.horseFallOff_horse];
			charactorHolder.animation[text].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[text].speed = 1f;
			charactorHolder.animation[text].weight = 1f;
			break;
		}

		switch (type)
		{
		case ModelBonesType.Cowboy:
			// The Cowboy _02 pull-out and pull-in states all use Once, unlike the _01 pull-outs,
			// which clamp forever. So a finished _02 pull-out stops instead of holding its pose.
			text = AnimationNames[AnimationType.bothHandsPullIn_02_r];
			charactorHolder.animation[text].wrapMode = WrapMode.Once;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.rightHandsPullIn_02_r];
			charactorHolder.animation[text].wrapMode = WrapMode.Once;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.rifePullIngun_02_r];
			charactorHolder.animation[text].wrapMode = WrapMode.Once;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.bothHandsPullOut_02_r];
			charactorHolder.animation[text].wrapMode = WrapMode.Once;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.rightHandsPullOut_02_r];
			charactorHolder.animation[text].wrapMode = WrapMode.Once;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.rifePullgun_02_r];
			charactorHolder.animation[text].wrapMode = WrapMode.Once;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.rightHandsPullOut_02];
			charactorHolder.animation[text].wrapMode = WrapMode.Once;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.rightHandsPullIn_02];
			charactorHolder.animation[text].wrapMode = WrapMode.Once;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.bothHandsPullOut_02];
			charactorHolder.animation[text].wrapMode = WrapMode.Once;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.bothHandsPullIn_02];
			charactorHolder.animation[text].wrapMode = WrapMode.Once;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.rifePullgun_02];
			charactorHolder.animation[text].wrapMode = WrapMode.Once;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.rifePullIngun_02];
			charactorHolder.animation[text].wrapMode = WrapMode.Once;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.rightHandIdle_02_game];
			charactorHolder.animation[text].wrapMode = WrapMode.Loop;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			text = AnimationNames[AnimationType.rightHandShoot_game];
			charactorHolder.animation[text].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			break;
		case ModelBonesType.NPC:
			// NPCs play talk on the upper body only, so the legs keep their current loop.
			text = AnimationNames[AnimationType.talk];
			charactorHolder.animation[text].wrapMode = WrapMode.Once;
			charactorHolder.animation[text].AddMixingTransform(player.UpHalfBody);
			charactorHolder.animation[text].weight = 1f;
			break;
		}
	}

	/// <summary>
	/// Moves locomotion states onto MoveLayer so that PlayAnimationFinal tracks them in
	/// currentAnimationType. Zombies, Ogre, animals and other types not listed keep every clip on
	/// the default layer, so all their clips are tracked in currentAnimationTypeLayer1.
	/// </summary>
	private void SetAnimationLayer(ModelBonesType type)
	{
		switch (type)
		{
		case ModelBonesType.Cowboy:
		case ModelBonesType.NPC:
			charactorHolder.animation[AnimationNames[AnimationType.horseRideIdle01]].layer = MoveLayer;
			charactorHolder.animation[AnimationNames[AnimationType.horseRun]].layer = MoveLayer;
			charactorHolder.animation[AnimationNames[AnimationType.horseWalk]].layer = MoveLayer;
			charactorHolder.animation[AnimationNames[AnimationType.horseRush]].layer = MoveLayer;
			charactorHolder.animation[AnimationNames[AnimationType.Idle_01]].layer = MoveLayer;
			charactorHolder.animation[AnimationNames[AnimationType.walk]].layer = MoveLayer;
			charactorHolder.animation[AnimationNames[AnimationType.run]].layer = MoveLayer;
			// walk_back exists only because AddAnimationClip created it, so this method must run
			// after that one.
			charactorHolder.animation[AnimationNames[AnimationType.walk_back]].layer = MoveLayer;
			break;
		case ModelBonesType.Horse:
			charactorHolder.animation[AnimationNames[AnimationType.horseRideIdle01_horse]].layer = MoveLayer;
			charactorHolder.animation[AnimationNames[AnimationType.horseWalk_horse]].layer = MoveLayer;
			charactorHolder.animation[AnimationNames[AnimationType.horseRun_horse]].layer = MoveLayer;
			charactorHolder.animation[AnimationNames[AnimationType.horseRush_horse]].layer = MoveLayer;
			charactorHolder.animation[AnimationNames[AnimationType.horseTakeOn_left_horse]].layer = MoveLayer;
			charactorHolder.animation[AnimationNames[AnimationType.horseTakeOff_left_horse]].layer = MoveLayer;
			charactorHolder.animation[AnimationNames[AnimationType.horseTakeOn_right_horse]].layer = MoveLayer;
			charactorHolder.animation[AnimationNames[AnimationType.horseTakeOff_right_horse]].layer = MoveLayer;
			charactorHolder.animation[AnimationNames[AnimationType.horseTakeOn_back_horse]].layer = MoveLayer;
			break;
		case ModelBonesType.Zombies:
			break;
		case ModelBonesType.Lady:
			charactorHolder.animation[AnimationNames[AnimationType.idle01_bid]].layer = MoveLayer;
			charactorHolder.animation[AnimationNames[AnimationType.idle01_pro01]].layer = MoveLayer;
			charactorHolder.animation[AnimationNames[AnimationType.idle01_pro02]].layer = MoveLayer;
			charactorHolder.animation[AnimationNames[AnimationType.run_bid]].layer = MoveLayer;
			charactorHolder.animation[AnimationNames[AnimationType.run_pro01]].layer = MoveLayer;
			charactorHolder.animation[AnimationNames[AnimationType.run_pro02]].layer = MoveLayer;
			charactorHolder.animation[AnimationNames[AnimationType.walk_bid]].layer = MoveLayer;
			charactorHolder.animation[AnimationNames[AnimationType.walk_pro01]].layer = MoveLayer;
			charactorHolder.animation[AnimationNames[AnimationType.walk_pro02]].layer = MoveLayer;
			break;
		}

		// run_b is moved to MoveLayer only for Cowboy, and NPC adds nothing here.
		switch (type)
		{
		case ModelBonesType.Cowboy:
			charactorHolder.animation[AnimationNames[AnimationType.run_b]].layer = MoveLayer;
			break;
		case ModelBonesType.NPC:
			break;
		}
	}

	/// <summary>
	/// Death, fall and mount clips clamp forever so the final pose holds. Movement and idle clips
	/// loop. Every named state must exist for the given type, or the indexer returns null and
	/// setting wrapMode throws.
	/// </summary>
	private void SetAnimationWrapMode(ModelBonesType type)
	{
		switch (type)
		{
		case ModelBonesType.Cowboy:
		case ModelBonesType.NPC:
			charactorHolder.animation[AnimationNames[AnimationType.die01]].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[AnimationNames[AnimationType.die02]].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[AnimationNames[AnimationType.die03]].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[AnimationNames[AnimationType.Idle_01]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.walk]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.run]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.horseRun]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.horseRush]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.horseWalk]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.horseTakeOn_left]].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[AnimationNames[AnimationType.horseTakeOff_left]].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[AnimationNames[AnimationType.horseTakeOn_right]].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[AnimationNames[AnimationType.horseTakeOff_right]].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[AnimationNames[AnimationType.horseTakeOn_back]].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[AnimationNames[AnimationType.horseFallOff]].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[AnimationNames[AnimationType.horseFallDie]].wrapMode = WrapMode.ClampForever;
			break;
		case ModelBonesType.Horse:
			charactorHolder.animation[AnimationNames[AnimationType.horseRun_horse]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.horseRush_horse]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.horseWalk_horse]].wrapMode = WrapMode.Loop;
			break;
		case ModelBonesType.Zombies:
			charactorHolder.animation[AnimationNames[AnimationType.attackIdle]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.die01]].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[AnimationNames[AnimationType.idle01]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.run]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.walk]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.crawl]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.crawlIdle]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.dieCrawl]].wrapMode = WrapMode.ClampForever;
			break;
		case ModelBonesType.Ogre:
		case ModelBonesType.OgreBoss:
			charactorHolder.animation[AnimationNames[AnimationType.attackIdle]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.die]].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[AnimationNames[AnimationType.idle01]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.run]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.walk]].wrapMode = WrapMode.Loop;
			break;
		case ModelBonesType.Cheetah:
		case ModelBonesType.Bear:
		case ModelBonesType.Wolf:
		case ModelBonesType.Deer:
		case ModelBonesType.Fox:
			charactorHolder.animation[AnimationNames[AnimationType.run]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.walk]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.idle01]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.die]].wrapMode = WrapMode.ClampForever;
			break;
		case ModelBonesType.Eagle:
			charactorHolder.animation[AnimationNames[AnimationType.fly]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.idle01]].wrapMode = WrapMode.Loop;
			break;
		case ModelBonesType.Lady:
			charactorHolder.animation[AnimationNames[AnimationType.die_bid]].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[AnimationNames[AnimationType.die_pro01]].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[AnimationNames[AnimationType.die_pro02]].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[AnimationNames[AnimationType.idle01_bid]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.idle01_pro01]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.idle01_pro02]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.run_bid]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.run_pro01]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.run_pro02]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.walk_bid]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.walk_pro01]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.walk_pro02]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.dance_pro01]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.dance_pro02]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.shock_bid]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.shock_pro01]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.shock_pro02]].wrapMode = WrapMode.Loop;
			break;
		}

		// A second switch adds per-type extras on top of the shared block. Duel clips clamp for
		// Cowboy, and look, shock and sitting loops apply for NPC, except sittingIdle03, which
		// holds.
		switch (type)
		{
		case ModelBonesType.Cowboy:
			charactorHolder.animation[AnimationNames[AnimationType.duelIdle01]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.duelFailed]].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[AnimationNames[AnimationType.duelWin]].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[AnimationNames[AnimationType.duelShoot]].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[AnimationNames[AnimationType.duelMove_R]].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[AnimationNames[AnimationType.duelMove_L]].wrapMode = WrapMode.ClampForever;
			charactorHolder.animation[AnimationNames[AnimationType.run_b]].wrapMode = WrapMode.Loop;
			break;
		case ModelBonesType.NPC:
			charactorHolder.animation[AnimationNames[AnimationType.look_L]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.look_R]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.shock]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.avoid]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.NPC_Blacksmith_show]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.NPC_Shopowner_show]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.sittingIdle01]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.sittingIdle02]].wrapMode = WrapMode.Loop;
			charactorHolder.animation[AnimationNames[AnimationType.sittingIdle03]].wrapMode = WrapMode.ClampForever;
			break;
		}
	}

	/// <summary>
	/// Adds an AnimationEventsListener and footstep events to six locomotion clips. Unity sends
	/// each event's functionName as a message to the model's components when playback crosses that
	/// time. Times are fractions of each clip's length: a 0.8 s run clip gets GoRightFoot at 0.008
	/// s and GoLeftFoot at 0.408 s. Each call adds another listener and another pair of events per
	/// clip.
	/// </summary>
	public void AddPlayerWalkEvent()
	{
		AnimationEventsListener animationEventsListener = charactorHolder.AddComponent<AnimationEventsListener>();
		animationEventsListener.player = player;
		animationEventsListener.myCtrlPlayer = GameCtrl.GetInstance().m_pCtrlPlayer;
		animationEventsListener.modelType = ModelBonesType.Cowboy;
		AnimationClip clip = charactorHolder.animation.GetClip(AnimationNames[AnimationType.run]);
		AnimationEvent animationEvent = new AnimationEvent();
		animationEvent.time = clip.length * 0.01f;
		animationEvent.functionName = "GoRightFoot";
		AnimationEvent animationEvent2 = new AnimationEvent();
		animationEvent2.time = clip.length * 0.51f;
		animationEvent2.functionName = "GoLeftFoot";
		clip.AddEvent(animationEvent);
		clip.AddEvent(animationEvent2);
		AnimationClip clip2 = charactorHolder.animation.GetClip(AnimationNames[AnimationType.walk]);
		AnimationEvent animationEvent3 = new AnimationEvent();
		animationEvent3.time = clip2.length * 0.01f;
		animationEvent3.functionName = "GoRightFoot";
		AnimationEvent animationEvent4 = new AnimationEvent();
		animationEvent4.time = clip2.length * 0.51f;
		animationEvent4.functionName = "GoLeftFoot";
		clip2.AddEvent(animationEvent3);
		clip2.AddEvent(animationEvent4);
		// The duel sidesteps put their steps at 50% and 95%, and the backward clips below at 49%
		// and 99%, instead of the 1% and 51% used for forward walking and running.
		AnimationClip clip3 = charactorHolder.animation.GetClip(AnimationNames[AnimationType.duelMove_L]);
		AnimationEvent animationEvent5 = new AnimationEvent();
		animationEvent5.time = clip3.length * 0.5f;
		animationEvent5.functionName = "GoRightFoot";
		AnimationEvent animationEvent6 = new AnimationEvent();
		animationEvent6.time = clip3.length * 0.95f;
		animationEvent6.functionName = "GoLeftFoot";
		clip3.AddEvent(animationEvent5);
		clip3.AddEvent(animationEvent6);
		AnimationClip clip4 = charactorHolder.animation.GetClip(AnimationNames[AnimationType.duelMove_R]);
		AnimationEvent animationEvent7 = new AnimationEvent();
		animationEvent7.time = clip4.length * 0.5f;
		animationEvent7.functionName = "GoRightFoot";
		AnimationEvent animationEvent8 = new AnimationEvent();
		animationEvent8.time = clip4.length * 0.95f;
		animationEvent8.functionName = "GoLeftFoot";
		clip4.AddEvent(animationEvent7);
		clip4.AddEvent(animationEvent8);
		AnimationClip clip5 = charactorHolder.animation.GetClip(AnimationNames[AnimationType.walk_back]);
		AnimationEvent animationEvent9 = new AnimationEvent();
		animationEvent9.time = clip5.length * 0.49f;
		animationEvent9.functionName = "GoRightFoot";
		AnimationEvent animationEvent10 = new AnimationEvent();
		animationEvent10.time = clip5.length * 0.99f;
		animationEvent10.functionName = "GoLeftFoot";
		clip5.AddEvent(animationEvent9);
		clip5.AddEvent(animationEvent10);
		AnimationClip clip6 = charactorHolder.animation.GetClip(AnimationNames[AnimationType.run_b]);
		AnimationEvent animationEvent11 = new AnimationEvent();
		animationEvent11.time = clip6.length * 0.49f;
		animationEvent11.functionName = "GoRightFoot";
		AnimationEvent animationEvent12 = new AnimationEvent();
		animationEvent12.time = clip6.length * 0.99f;
		animationEvent12.functionName = "GoLeftFoot";
		clip6.AddEvent(animationEvent11);
		clip6.AddEvent(animationEvent12);
	}

	/// <summary>
	/// Adds event-driven callbacks by bone type, and for NPCs also by animalType. Only Cowboy,
	/// Horse and Blacksmith NPCs get a listener. The other cases add nothing.
	/// </summary>
	private void AddAnimationEvent(ModelBonesType type, AnimalType animalType)
	{
		switch (type)
		{
		case ModelBonesType.Cowboy:
			AddPlayerWalkEvent();
			break;
		case ModelBonesType.Horse:
		{
			// The listener must be on charactorHolder, since Unity delivers animation events to
			// components on the GameObject that owns the Animation.
			AnimationEventsListener animationEventsListener3 = charactorHolder.AddComponent<AnimationEventsListener>();
			animationEventsListener3.player = player;
			animationEventsListener3.myCtrlPlayer = GameCtrl.GetInstance().m_pCtrlPlayer;
			animationEventsListener3.modelType = ModelBonesType.Horse;
			// MyHorseTurn fires at 5% of each looping turn idle, so it repeats once per loop while
			// the turn plays.
			AnimationClip clip6 = charactorHolder.animation.GetClip(AnimationNames[AnimationType.horseTurnLeft_horse_idle]);
			AnimationEvent animationEvent10 = new AnimationEvent();
			animationEvent10.time = clip6.length * 0.05f;
			animationEvent10.functionName = "MyHorseTurn";
			clip6.AddEvent(animationEvent10);
			clip6 = charactorHolder.animation.GetClip(AnimationNames[AnimationType.horseTurnRight_horse_idle]);
			animationEvent10 = new AnimationEvent();
			animationEvent10.time = clip6.length * 0.05f;
			animationEvent10.functionName = "MyHorseTurn";
			clip6.AddEvent(animationEvent10);
			break;
		}
		// Among NPCs only the Blacksmith variant gets an event. Any other animalType adds nothing.
		case ModelBonesType.NPC:
			switch (animalType)
			{
			case AnimalType.Blacksmith:
			{
				AnimationEventsListener animationEventsListener = charactorHolder.AddComponent<AnimationEventsListener>();
				animationEventsListener.player = player;
				animationEventsListener.myCtrlPlayer = GameCtrl.GetInstance().m_pCtrlPlayer;
				animationEventsListener.modelType = type;
				AnimationClip clip = charactorHolder.animation.GetClip(AnimationNames[AnimationType.NPC_Blacksmith_show]);
				AnimationEvent animationEvent = new AnimationEvent();
				animationEvent.time = clip.length * 0.05f;
				animationEvent.functionName = "NpcSmithShow";
				clip.AddEvent(animationEvent);
				break;
			}
			}
			break;
		case ModelBonesType.Lady:
			break;
		case ModelBonesType.Zombies:
			break;
		case ModelBonesType.Ogre:
			break;
		case ModelBonesType.OgreBoss:
			break;
		case ModelBonesType.Cheetah:
			break;
		case ModelBonesType.Deer:
			break;
		case ModelBonesType.Bear:
			break;
		case ModelBonesType.Wolf:
			break;
		}
	}

	/// <summary>
	/// Stops the tracked upper-body clip if it is still playing and then resets the slot to
	/// AnimationType.Null. When the slot holds the enum's zero value, nothing happens.
	/// </summary>
	public void StopAnimationLayer1()
	{
		if (currentAnimationTypeLayer1 != 0)
		{
			string text = AnimationNames[currentAnimationTypeLayer1];
			if (charactorHolder.animation.IsPlaying(text))
			{
				charactorHolder.animation.Stop(text);
			}
			currentAnimationTypeLayer1 = AnimationType.Null;
		}
	}

	/// <summary>
	/// Same as StopAnimationLayer1, but for the clip tracked in the MoveLayer slot.
	/// </summary>
	public void StopAnimationLayer0()
	{
		if (currentAnimationType != 0)
		{
			string text = AnimationNames[currentAnimationType];
			if (charactorHolder.animation.IsPlaying(text))
			{
				charactorHolder.animation.Stop(text);
			}
			currentAnimationType = AnimationType.Null;
		}
	}

	/// <summary>
	/// Runs each frame while weightRectify is set. Unity gives the weight a layer leaves under 1 to
	/// lower layers, so during a cross-fade the move layer could show through the upper body.
	/// Example: an old clip at weight 0.6 and the new one at 0.3 sum to 0.9, so the new one is
	/// raised to 0.41, giving 1.01.
	/// </summary>
	private void Update()
	{
		if (!weightRectify)
		{
			return;
		}
		float num = 0f;
		for (int i = 0; i < playingPreAnimation.Count; i++)
		{
			// Clips that have stopped are removed from the list. Only still-playing ones count
			// toward the sum.
			if (charactorHolder.animation.IsPlaying(AnimationNames[playingPreAnimation[i]]))
			{
				num += charactorHolder.animation[AnimationNames[playingPreAnimation[i]]].weight;
			}
			else
			{
				playingPreAnimation.RemoveAt(i);
			}
		}
		// The top-up applies only while an earlier clip is still fading out. With none left, the
		// current weight is left to CrossFade.
		if (playingPreAnimation.Count > 0 && num + curAniState.weight < 1f)
		{
			curAniState.weight = 1.01f - num;
		}
		// Once the new clip carries full weight by itself, correction ends and the tracked list is
		// emptied.
		if (curAniState.weight >= 1f)
		{
			weightRectify = false;
			playingPreAnimation.Clear();
		}
	}

	/// <summary>
	/// Uses a 0.2 s cross-fade and starting weight 0 for non-move clips, so CrossFade fades them up
	/// from nothing.
	/// </summary>
	public void PlayAnimation(float speed, AnimationType animationType, bool enableWeight = true)
	{
		PlayAnimationFinal(speed, 0.2f, animationType, 0, enableWeight);
	}

	/// <summary>
	/// Same 0.2 s cross-fade, but the caller picks the starting weight given to non-move clips.
	/// </summary>
	public void PlayAnimation(float speed, AnimationType animationType, float weight, bool enableWeight = true)
	{
		PlayAnimationFinal(speed, 0.2f, animationType, weight, enableWeight);
	}

	/// <summary>
	/// The caller picks the cross-fade time. A value below float.Epsilon makes PlayAnimationFinal
	/// rewind the clip and switch with no fade.
	/// </summary>
	public void PlayAnimation(float speed, float crossFadeTime, AnimationType animationType, bool enableWeight = true)
	{
		PlayAnimationFinal(speed, crossFadeTime, animationType, 0, enableWeight);
	}

	public void PlayAnimation(float speed, float crossFadeTime, AnimationType animationType, float weight, bool enableWeight = true)
	{
		PlayAnimationFinal(speed, crossFadeTime, animationType, weight, enableWeight);
	}

	/// <summary>
	/// Shared by all PlayAnimation overloads. It fixes the speed sign, may rewind, records the clip
	/// in one of the two slots, may start weight correction, and cross-fades, stopping other clips
	/// on the same layer.
	/// </summary>
	private void PlayAnimationFinal(float speed, float crossFadeTime, AnimationType animationType, float weight, bool enableWeight = true)
	{
		// The direction comes from aniPlayBackList and not from the caller's sign. For example,
		// speed 1.5 for a pull-in becomes -1.5, and -1.5 for a walk becomes 1.5.
		if (aniPlayBackList.Contains(animationType))
		{
			speed = 0f - Mathf.Abs(speed);
		}
		else
		{
			speed = Mathf.Abs(speed);
		}
		string text = AnimationNames[animationType];
		charactorHolder.animation[text].speed = speed;
		// A reversed clip always starts from its last frame. Without this it would start at time 0
		// and end at once.
		if (speed < 0f)
		{
			charactorHolder.animation[text].time = charactorHolder.animation[text].clip.length;
		}
		// With no fade, a forward clip restarts from 0 and any other from its end. A speed of
		// exactly 0 takes the else branch and jumps to the end. With a fade, a forward clip that
		// is already playing is not rewound.
		if (crossFadeTime < float.Epsilon)
		{
			if (speed > 0f)
			{
				charactorHolder.animation[text].time = 0f;
			}
			else
			{
				charactorHolder.animation[text].time = charactorHolder.animation[text].clip.length;
			}
		}
		// The state's layer, set once in SetAnimationLayer, decides which slot is updated.
		// MoveLayer clips keep whatever weight they already had.
		if (charactorHolder.animation[text].layer == MoveLayer)
		{
			currentAnimationType = animationType;
		}
		else
		{
			charactorHolder.animation[text].weight = weight;
			if (enableWeightRectify)
			{
				// Correction starts only if the caller allows it and the previous upper-body clip
				// is still playing. A repeat of the same type sets the state again but does not
				// add itself to the fading list.
				if (enableWeight && currentAnimationTypeLayer1 != 0 && charactorHolder.animation.IsPlaying(AnimationNames[currentAnimationTypeLayer1]))
				{
					if (!playingPreAnimation.Contains(currentAnimationTypeLayer1) && currentAnimationTypeLayer1 != animationType)
					{
						playingPreAnimation.Add(currentAnimationTypeLayer1);
					}
					curAniState = charactorHolder.animation[AnimationNames[animationType]];
					weightRectify = true;
				}
			}
			currentAnimationTypeLayer1 = animationType;
		}
		// StopSameLayer stops other clips on this clip's layer, so a move clip and an upper-body
		// clip can play together. Starting a new one on the same layer replaces the old.
		charactorHolder.animation.CrossFade(text, crossFadeTime, PlayMode.StopSameLayer);
	}

	/// <summary>
	/// Checks the MoveLayer slot's current clip.
	/// </summary>
	public bool IsAnimationFinish(float time)
	{
		return IsAnimationFinish(currentAnimationType, time);
	}

	/// <summary>
	/// Returns true when the type is in neither slot, when it has stopped, or once it passes the
	/// given fraction. For example, time 0.9 returns true after 90% of a forward clip. ClampForever
	/// clips never stop, so they can only finish through the normalizedTime test.
	/// </summary>
	public bool IsAnimationFinish(AnimationType animationType, float time)
	{
		if (currentAnimationType != animationType && currentAnimationTypeLayer1 != animationType)
		{
			return true;
		}
		string text = AnimationNames[animationType];
		return !charactorHolder.animation.IsPlaying(text) || charactorHolder.animation[text].normalizedTime > time;
	}

	/// <summary>
	/// For reversed clips, normalizedTime runs from 1 down toward 0, so the clip counts as finished
	/// once it drops below the given fraction. Types in neither slot count as finished.
	/// </summary>
	public bool IsAnimationFinishBack(AnimationType animationType, float time)
	{
		if (currentAnimationType != animationType && currentAnimationTypeLayer1 != animationType)
		{
			return true;
		}
		string text = AnimationNames[animationType];
		return !charactorHolder.animation.IsPlaying(text) || charactorHolder.animation[AnimationNames[animationType]].normalizedTime < time;
	}

	public float GetAnimationSpeed(AnimationType animType)
	{
		return charactorHolder.animation[AnimationNames[animType]].speed;
	}

	/// <summary>
	/// Changes only the size of the speed and keeps the clip's current direction. For example,
	/// current -1 with speed 2 gives -2. A current speed of 0 is treated as reverse, so the result
	/// is negative.
	/// </summary>
	public void SetCurrentAnimationSpeed(AnimationType animType, float speed)
	{
		string text = AnimationNames[animType];
		float speed2 = charactorHolder.animation[text].speed;
		if (speed2 > 0f)
		{
			speed = Mathf.Abs(speed);
		}
		else
		{
			speed = 0f - Mathf.Abs(speed);
		}
		charactorHolder.animation[text].speed = speed;
	}

	/// <summary>
	/// The indexer returns null for a name with no state on this model, so an unknown clip is
	/// skipped quietly instead of throwing.
	/// </summary>
	public void SetCurrentAnimationNormalizedTime(AnimationType animType, float normalizeTime)
	{
		string text = AnimationNames[animType];
		if (charactorHolder.animation[text] != null)
		{
			charactorHolder.animation[text].normalizedTime = normalizeTime;
		}
	}

	/// <summary>
	/// Returns 0 when the model has no state by that name.
	/// </summary>
	public float GetCurrentAnimationNormalizedTime(AnimationType animType)
	{
		string text = AnimationNames[animType];
		if (charactorHolder.animation[text] != null)
		{
			return charactorHolder.animation[text].normalizedTime;
		}
		return 0f;
	}

	/// <summary>
	/// Returns the clip length in seconds, or 0 when the model has no such state. GetAnimationTime
	/// below computes the same value.
	/// </summary>
	public float GetCurrentAnimationLengthTime(AnimationType animType)
	{
		string text = AnimationNames[animType];
		if (charactorHolder.animation[text] != null)
		{
			return charactorHolder.animation[text].length;
		}
		return 0f;
	}

	public float GetAnimationTime(AnimationType animationType)
	{
		string text = AnimationNames[animationType];
		if (charactorHolder.animation[text] != null)
		{
			return charactorHolder.animation[text].length;
		}
		return 0f;
	}

	public AnimationType GetCurrentAnimationType()
	{
		return currentAnimationType;
	}

	public AnimationType GetCurrentAnimationTypeLayer1()
	{
		return currentAnimationTypeLayer1;
	}

	/// <summary>
	/// Reads Unity's playing flag directly, whatever is in the two tracked slots.
	/// </summary>
	public bool IsPlaying(AnimationType animationType)
	{
		return charactorHolder.animation.IsPlaying(AnimationNames[animationType]);
	}

	/// <summary>
	/// Stops every state on the model but leaves both tracked slots and their flags unchanged.
	/// IsAnimationFinish still sees the old types until the clips are found not playing.
	/// </summary>
	public void StopAllAnimation()
	{
		charactorHolder.animation.Stop();
	}

	/// <summary>
	/// Pair this with RecoverAnimation. It records whether each slot's clip was playing, for
	/// example before all animation is stopped.
	/// </summary>
	public void StoreAnimationState()
	{
		if (currentAnimationTypeLayer1 != 0)
		{
			IsPlayingLayer1 = charactorHolder.animation.IsPlaying(AnimationNames[currentAnimationTypeLayer1]);
		}
		if (currentAnimationType != 0)
		{
			IsPlayingLayer0 = charactorHolder.animation.IsPlaying(AnimationNames[currentAnimationType]);
		}
	}

	/// <summary>
	/// Plays each slot's clip again if it was playing at the last StoreAnimationState. It uses Play
	/// rather than CrossFade, so there is no blend, and the upper-body slot is restarted before the
	/// move slot.
	/// </summary>
	public void RecoverAnimation()
	{
		if (currentAnimationTypeLayer1 != 0 && IsPlayingLayer1)
		{
			charactorHolder.animation.Play(AnimationNames[currentAnimationTypeLayer1]);
		}
		if (currentAnimationType != 0 && IsPlayingLayer0)
		{
			charactorHolder.animation.Play(AnimationNames[currentAnimationType]);
		}
	}
}
