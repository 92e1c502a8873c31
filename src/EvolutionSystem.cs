/*
 * Runs the star board: it spawns stars, drives button, particle and sound effects, and keeps the
 * gauges in step with PlayerData. Stars come from starPrefabs indexed by tier. Init sorts them
 * into a grid, a create click flies them out from a launch point, and StarCreateWithOutShow places
 * them at random. EvolutionStar calls back into Effecting, GetBrandNewStar, Sfx_Evolution and
 * RefreshStarTextAndButton after each merge. Awake sets the static instance and disables all three
 * particle emissions before anything uses them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class EvolutionSystem: MonoBehaviour {
    public static EvolutionSystem instance;
    
    public NewAction newActionPanel;        // 如果涉及控制的时间长，应该用动画，比如解锁星球
    public Animator maxAnimator_Seed, maxAnimator_Planet;   // 用于表现满值时不能继续添加
    public AudioClip sfx_Create, sfx_Evolution, sfx_GetNew;
    
    /// <summary>
    /// The index is the tier, so tier values must stay below starVarietyCount.
    /// </summary>
    public GameObject[] starPrefabs = new GameObject[starVarietyCount];     // timing: before Awake()
    public const int starVarietyCount = 30;        // 星球种类不会超过30（后续商品数量、奖励也是有限的），因此每个都有唯一的图片无必要引用精灵图后期修改
    
    

    public Text txt_WalkingDreamFrag, txt_StoredStar;
    public Image img_WalkingDreamFragGauge, img_WalkingDreamFrag, img_StoredStar;
    public Transform starPool;
    
    /// <summary>
    /// Mirrors the button sprite state and decides whether a click plays the button effect.
    /// </summary>
    private bool createButtonEnabled = false;
    public Image img_CreateButton;              // 改变情绪按钮
    public RectTransform buttonEffecter;    // 点击改变情绪按钮的效果
    public Image img_buttonEffecter;
    public Sprite sprite_ButtonOn, sprite_ButtonOff;    // 改变情绪按钮的贴图
    /// <summary>
    /// Guards against a second ButtonAnimation; a repeat click resets buttonAnimationTimer instead.
    /// </summary>
    private bool isButtonRoutineAlive = false;
    private float buttonAnimationTimer = 0;
    
    /// <summary>
    /// Counts running StarCreateEffectRoutine calls, so the create emission stops only when the
    /// last one ends.
    /// </summary>
    private int effectRoutineCount = 0;
    
    // 粒子特效的控制
    //  思路：设置全部需要控制的粒子，并获取Emission
    //  1 需要时开启粒子效应 emission.enabled = true;
    //  2 wait for short time
    //  3 关闭粒子效应 emission.enabled = false;
    // 共3套
    public ParticleSystem particle_Create;
    private ParticleSystem.EmissionModule emission_Create;
    
    public ParticleSystem particle_Glow;
    private ParticleSystem.EmissionModule emission_Glow;
    
    public ParticleSystem particle_Aura;
    private ParticleSystem.EmissionModule emission_Aura;

    public ParticleSystem particle_Star;

    
    /// <summary>
    /// Next grid slot for StarCreateWithSort; Init resets it to 0.
    /// </summary>
    private int sortPlanetCount;    // count for sort planet in Init()
    
    private Coroutine effectRoutine;
    
    private EvolutionSystem(){}

    private void Awake() {
        instance = this;
        ParticleInit();
    }

    public void Sfx_Evolution(){
        SoundManager.instance.PlayLowFrequencyFx(sfx_Evolution);
    }

    /// <summary>
    /// Gauges fill as current over maximum, so 3 of 10 stored gives 0.3. The create button is live
    /// only when walking stars remain and storage has room.
    /// </summary>
    public void RefreshStarTextAndButton(){
        // update widget
        img_WalkingDreamFrag.fillAmount = (float)PlayerData.CreatedStarsInWalking / PlayerData.se_MaxStarInWalking;
        txt_WalkingDreamFrag.text = PlayerData.CreatedStarsInWalking + " / " + PlayerData.se_MaxStarInWalking;

        img_StoredStar.fillAmount = (float)PlayerData.GetStoredStarCount() / PlayerData.se_MaxStarInEvolution;
        txt_StoredStar.text = PlayerData.GetStoredStarCount() + " / " + PlayerData.se_MaxStarInEvolution;
        
        // change button sprite
        if(PlayerData.CreatedStarsInWalking > 0 && PlayerData.se_MaxStarInEvolution > PlayerData.GetStoredStarCount()){
            img_CreateButton.sprite = sprite_ButtonOn;
            createButtonEnabled = true;
        }else{
            img_CreateButton.sprite = sprite_ButtonOff;
            createButtonEnabled = false;
        }
    }

    /// <summary>
    /// main board init
    /// </summary>
    public void Init(){
        sortPlanetCount = 0;
        // Going from the top tier down puts the highest stars in the first grid slots.
        for(int i = starVarietyCount-1; i >= 0; i--){
            StarCreateWithSort(i, PlayerData.GetStoredStars(i));
        }
        RefreshStarTextAndButton();     // must set after instantiate
    }

    public void GetBrandNewStar(){
        newActionPanel.NewPlanetAction(PlayerData.StarHighestTier);
        SoundManager.instance.PlayLowFrequencyFx(sfx_GetNew);   // sound have to behind action, therefore, script order change to first
    }

    public void OnChangeToEvolutionScene(){
        RefreshStarTextAndButton();     // must set after instantiate
    }

    public void OnClickCreatePlanet() {
        int count = 0;
        if(PlayerData.CreatedStarsInWalking > 0){
            // High-speed creation needs a level above 0 and then succeeds with chance 1 /
            // se_HighSpeedCreate.
            if(PlayerData.Lvl_HighSpeedCreate > 0 && UnityEngine.Random.Range(0f,1f) < 1f/PlayerData.se_HighSpeedCreate){
                int maxTier = GetHighSpeedRandTier(PlayerData.StarHighestTier);
                // The count StarCreatePermission returns is deducted from CreatedStarsInWalking
                // and that many stars are spawned; 0 means nothing was allowed.
                count = PlayerData.StarCreatePermission(maxTier,1);
                PlayerData.CreatedStarsInWalking -= count;
                StarCreateWithShow(maxTier,count);
            }else{
                count = PlayerData.StarCreatePermission(0,1);
                PlayerData.CreatedStarsInWalking -= count;
                StarCreateWithShow(0,count);
            }
            
            if(count > 0){
                SoundManager.instance.PlayFx(sfx_Create);
            }else{
                maxAnimator_Planet.Play("Cannot", 0, 0);
                // The storage hint appears only while the storage upgrade level is below its cap
                // in StarEnhanceMaxLvl[2].
                if(PlayerData.Lvl_MaxStarInEvolution < FormulaDerivator.StarEnhanceMaxLvl[2]){
                    GlobalMessageSystem.instance.ShowMessage(GlobalMessageType.NeedStorage);
                }
            }
            
            RefreshStarTextAndButton();
            // hide button effect may cover
            if(createButtonEnabled){
                if(isButtonRoutineAlive){
                    buttonAnimationTimer = 0;
                }else{
                    StartCoroutine(ButtonAnimation());
                }
            }
        }else{
            maxAnimator_Seed.Play("Cannot", 0, 0);
        }
    }

    /// <summary>
    /// Over 0.2 s the effect grows from scale 0.8 and fades from alpha 1; at t = 0.2 that gives 0.8
    /// + 0.2 × 5 = 1.8 and 1 − 1 = 0.
    /// </summary>
    IEnumerator ButtonAnimation(){
        buttonAnimationTimer = 0f;
        isButtonRoutineAlive = true;
        buttonEffecter.gameObject.SetActive(true);
        while(true){
            buttonAnimationTimer += Time.deltaTime;       // think is long time
            buttonEffecter.localScale = new Vector3(0.8f + buttonAnimationTimer * 5.0f, 0.8f + buttonAnimationTimer * 5.0f, 0.8f + buttonAnimationTimer * 5.0f);
            img_buttonEffecter.color = new Color(1,1,1,1 - buttonAnimationTimer * 5.0f);
            if(buttonAnimationTimer > 0.2f){
                break;
            }
            yield return null;
        }
        buttonEffecter.gameObject.SetActive(false);
        isButtonRoutineAlive = false;
        yield break;
    }

    private void StarCreateWithShow(int tier, int count){
        for(int i = 0; i < count; i++){
            StartCoroutine(StarCreateShowRoutine(tier, i));
        }
        // One effect routine runs per batch, not per star.
        StartCoroutine(StarCreateEffectRoutine());
    }

    IEnumerator StarCreateEffectRoutine(){
        effectRoutineCount ++;
        emission_Create.enabled = true;
        yield return new WaitForSeconds(0.3f);
        effectRoutineCount -- ;
        if(effectRoutineCount == 0){
            emission_Create.enabled = false;
        } 
    }
    
    IEnumerator StarCreateShowRoutine(int tier, int index){
        // Spawns are staggered, so index 3 waits 0.15 s.
        yield return new WaitForSeconds(0.05f * index);
        Vector3 targetPos = GetRandomPos();
        GameObject go = Instantiate(starPrefabs[tier], starPool);
        EvolutionStar goScript = go.GetComponent<EvolutionStar>();      // 由于实例化的天体有可能被销毁，因此直接操作transform可能会报错，要检测是否happen
        go.transform.localRotation = Quaternion.identity;
        go.transform.localPosition = new Vector3(0, 1.3f, 0);
        
        // 移动到终点，只是一个大方向
        float timer = 0;
        while(true){
            timer += Time.deltaTime;
            // The null check on go comes before goScript is read, and the flight stops after 1 s
            // or once the player grabs the star.
            if(timer > 1f || go == null || goScript.IsSelected) break;
            // Lerping 10% of the remaining distance each frame eases the star toward targetPos
            // without necessarily reaching it.
            go.transform.localPosition = Vector3.Lerp(go.transform.localPosition, targetPos, 0.1f);
            yield return null;
        }
    }

    private void StarCreateWithOutShow(int tier, int count){
        for(int i = 0; i < count; i++){
            GameObject star = Instantiate(starPrefabs[tier], starPool);
            star.transform.localRotation = Quaternion.identity;
            star.transform.localPosition = GetRandomPos();
        }
    }

    private void StarCreateWithSort(int tier, int count){
        for(int i = 0; i < count; i++){
            GameObject star = Instantiate(starPrefabs[tier], starPool);
            star.transform.localRotation = Quaternion.identity;
            star.transform.localPosition = GetSortedPos(sortPlanetCount);
            sortPlanetCount ++;
        }
    }

    /// <summary>
    /// Seven columns 7/6 apart span x from -3.5 to 3.5, and rows drop by 7/6 from y = 6. Index 9
    /// gives row 1, column 2, which is (-3.5 + 14/6, 6 - 7/6) ≈ (-1.17, 4.83).
    /// </summary>
    private Vector3 GetSortedPos(int index){
        // board : -3.5 ~ 3.5 * 9 -2 , 7
        int rowCount = index / 7;
        int columnCount = index - 7 * rowCount;
        return new Vector3(-3.5f + columnCount * 7 / 6f , 6 - rowCount * 7 / 6f);
    }

    private Vector3 GetRandomPos(){
        float posX = UnityEngine.Random.Range(-3.5f, 3.5f);
        float posY = 0;
        // For x in (-2, 2), y comes from (-3.5, -2) or (2, 5.5) with equal odds, keeping stars out
        // of the central band; outside that band any y in (-3.5, 5.5) is used.
        if(posX > -2 && posX < 2){
            if(UnityEngine.Random.Range(0,2) == 0){
                posY = UnityEngine.Random.Range(-3.5f, -2f);
            }else{
                posY = UnityEngine.Random.Range(2, 5.5f);
            }
        }else{
            posY = UnityEngine.Random.Range(-3.5f, 5.5f);
        }
        return new Vector3(posX, posY, 0);
    }

    private void ParticleInit(){
        // Emission modules are cached once; setting enabled on them writes through to their
        // particle systems.
        emission_Create = particle_Create.emission;
        emission_Glow = particle_Glow.emission;
        emission_Aura = particle_Aura.emission;
        emission_Create.enabled = false;
        emission_Glow.enabled = false;
        emission_Aura.enabled = false;
    }

    public void Effecting(Vector3 planetPos){
        particle_Aura.transform.position = planetPos;
        // Stopping the previous routine restarts the 0.5 s window at the new spot, and the stopped
        // run emits no star burst.
        if(effectRoutine != null){
            StopCoroutine(effectRoutine);
        }
        effectRoutine = StartCoroutine(EffectRoutine());
    }

    IEnumerator EffectRoutine(){
        emission_Aura.enabled = true;
        emission_Glow.enabled = true;
        yield return new WaitForSeconds(0.5f);
        emission_Aura.enabled = false;
        emission_Glow.enabled = false;

        // 发射星星
        particle_Star.Emit(20);
    }

    public void StarPoolClear(){
        // Destroy takes effect after the current frame, so childCount and the indexes stay fixed
        // while looping.
        for(int i = 0;i < starPool.childCount;++i){
            Destroy(starPool.GetChild(i).gameObject);
        }
    }

    
    /// <summary>
    /// for tutorial
    /// </summary>
    public Transform StarCreateTutorial(){
        // Deducts what StarCreatePermission grants, then spawns one tier-0 star and returns its
        // transform for the tutorial to use.
        int count = PlayerData.StarCreatePermission(0,1);
        PlayerData.CreatedStarsInWalking -= count;
        GameObject go = Instantiate(starPrefabs[0], starPool);
        StartCoroutine(TutorialCreateRoutine(go));
        return go.transform;
    }
    IEnumerator TutorialCreateRoutine(GameObject go){
        Vector3 targetPos = GetRandomPos();
        EvolutionStar goScript = go.GetComponent<EvolutionStar>();
        go.transform.localRotation = Quaternion.identity;
        go.transform.localPosition = new Vector3(0, 1.3f, 0);
        
        // 移动到终点，只是一个大方向
        float timer = 0;
        while(true){
            timer += Time.deltaTime;
            if(timer > 1f || go == null || goScript.IsSelected) break;
            go.transform.localPosition = Vector3.Lerp(go.transform.localPosition, targetPos, 0.1f);
            yield return null;
        }
    }


    /// <summary>
    /// Picks a tier weighted toward the lower ones: tier highest − i gets weight i + 1. With
    /// highest 3 the total is 6; r 0 gives tier 3, r 1–2 gives tier 2, and r 3–5 gives tier 1. Tier
    /// 0 is never returned.
    /// </summary>
    private int GetHighSpeedRandTier(int highest) {
        int sumTier = (1 + highest) * highest / 2;
        int r = UnityEngine.Random.Range(0, sumTier);
        
        int sigmaSumAccumulation = 0;
        int targetTier = 1;
        for(int i = 0 ; i < highest; ++ i){
            sigmaSumAccumulation += i + 1;
            if(r < sigmaSumAccumulation){
                targetTier = highest - i;
                break;
            }
        }
        return targetTier;
    }

}
