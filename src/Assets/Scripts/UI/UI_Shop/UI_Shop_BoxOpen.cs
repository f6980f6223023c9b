/*
 * Plays the box-opening sequence and then hands over to the reward panel. Show resets both box
 * renderers, picks their material from the box ID, starts the animations and arms a 1.3 second
 * timer. Update then steps a small state machine driven by m_tTimeRegulator: 0.1 seconds later the
 * effect and particles start, 0.5 seconds after that the state reaches WaitingFinish, which hides
 * this object and calls uiBoxGet.Show with the same box ID.
 */
using UnityEngine;

public class UI_Shop_BoxOpen : MonoBehaviour {

    public UI_Shop_BoxInfo_Get uiBoxGet;

    public Material  WoodenMat;
    public Material  BrozenMat;
    public Material  SivlerMat;
    public Material  GoldenMat;
    public MeshRenderer BoxRender1;
    public MeshRenderer BoxRender2;

    public AnimationIgnoreTimescale BoxAnimation;
    public AnimationIgnoreTimescale effectAnimation;
    public GameObject boxEffect;
    public ParticleIgnoreTimeScale particle1;
    public ParticleIgnoreTimeScale particle2;

    /// <summary>
    /// Box ID handed on to the reward panel when the sequence ends.
    /// </summary>
    int boxID;

    Vector3 BoxRender1InitPos = Vector3.zero;
    Vector3 BoxRender1InitEaglur = Vector3.zero;
    /// <summary>
    /// Starting local pose of the second renderer, restored on every opening so the animation
    /// begins from the same place each time.
    /// </summary>
    Vector3 BoxRender2InitPos = new Vector3(0,0.618f, -0.476f);
    Vector3 BoxRender2InitEaglur = Vector3.zero;

    enum OpenBoxState{
        OpenningBox,
        ShowBoxEffect,
        ShowParticle,
        WaitingFinish,
    }
    /// <summary>
    /// Starts at OpenningBox, its default value, and is set back there by each ShowBoxOpen.
    /// </summary>
    OpenBoxState openBoxState;

    FlexibleRealTimeRegulator m_tTimeRegulator = new FlexibleRealTimeRegulator();

    public void Show(int _BoxID){
        boxID = _BoxID;

        gameObject.SetActiveRecursively(true);
        UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
        ShowBoxOpen(_BoxID);
        EnableButtons();
    }

    void Update(){

        switch(openBoxState){
            case OpenBoxState.OpenningBox:
                if(m_tTimeRegulator.IsTimeEnd()){
                    openBoxState = OpenBoxState.ShowBoxEffect;
                    m_tTimeRegulator.ResetPeriodTime(0.1f);
                }
                break;
            case OpenBoxState.ShowBoxEffect:
                if(m_tTimeRegulator.IsTimeEnd()){
                    boxEffect.SetActiveRecursively(true);
                    particle1.gameObject.SetActiveRecursively(true);
                    particle2.gameObject.SetActiveRecursively(true);
                    particle1.Play(1.5f);
                    particle2.Play(1.5f);
                    openBoxState = OpenBoxState.ShowParticle;
                    m_tTimeRegulator.ResetPeriodTime(0.5f);
                }
                break;
            case OpenBoxState.ShowParticle:
                if(m_tTimeRegulator.IsTimeEnd()){
                    openBoxState = OpenBoxState.WaitingFinish;
                }
                break;
            case OpenBoxState.WaitingFinish:
                // Hiding deactivates this object, which stops Update being called, so the reward
                // panel is shown once per opening.
                Hide();
                uiBoxGet.Show(boxID);
                break;
            default:
                break;
        }
    }


    void ShowBoxOpen(int _BoxID){
        gameObject.SetActiveRecursively(true);
        BoxRender1.transform.localPosition = BoxRender1InitPos;
        BoxRender1.transform.localEulerAngles = BoxRender1InitEaglur;
        BoxRender2.transform.localPosition = BoxRender2InitPos;
        BoxRender2.transform.localEulerAngles = BoxRender2InitEaglur;

        //Change box look
        switch(_BoxID){
            case 0:
                BoxRender1.sharedMaterial = WoodenMat;
                BoxRender2.sharedMaterial = WoodenMat;
                break;
            case 1:
                BoxRender1.sharedMaterial = BrozenMat;
                BoxRender2.sharedMaterial = BrozenMat;
                break;
            case 2:
                BoxRender1.sharedMaterial = SivlerMat;
                BoxRender2.sharedMaterial = SivlerMat;
                break;
            case 3:
                BoxRender1.sharedMaterial = GoldenMat;
                BoxRender2.sharedMaterial = GoldenMat;
                break;
            default:
                break;
        }

        BoxAnimation.Play("BoxAnimation", false, false);
        effectAnimation.Play("FX_LightTurning", false, false);
        // Particles and the effect are switched off here and switched back on by Update in the
        // ShowBoxEffect step.
        particle1.gameObject.SetActiveRecursively(false);
        particle2.gameObject.SetActiveRecursively(false);
        boxEffect.SetActiveRecursively(false);

        // The timer is armed before the state is set, so the first Update after Show already
        // measures the 1.3 seconds.
        m_tTimeRegulator.ResetPeriodTime(1.3f); 
        openBoxState = OpenBoxState.OpenningBox;
    }

    /// <summary>
    /// Pops the Escape listener pushed in Show; unlike the reward panel there is no out animation.
    /// </summary>
    public void Hide(){
        UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
        gameObject.SetActiveRecursively(false);
    }

    public void AnimationOutFinished(){
        gameObject.SetActiveRecursively(false);
    }

    public void EnableButtons(){
    }
    public void DisableButtons(){
    }

    //键盘事件
    public void KeyEscapeClicked(){
        if(gameObject.active){
        }
    }
    //鼠标事件
    void ButtonOnClicked(GameObject button){

    }
}
