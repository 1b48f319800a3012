/*
 * Runs one play session as a scene-wide singleton reached through SharedController. Start loads
 * the mode settings and adventure targets. HideLoadingPanel, and on mobile HideMessagePanel, then
 * delay the switch to the started state, after which EnableComps turns on input, radar and gun and
 * calls CallEnemyGenerator. Kills arrive through UpdateData and advance battle or adventure
 * progress, while the stamina slider drains in Update and ends the game when empty.
 * ShowGameOverItems is guarded by the ended state so the end sequence runs once, and LoadLevel
 * leaves the scene for the menu or a restart.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour
{
    public KTPlayer player;
    public EnemyGenerator enemyGenerator;
    public SoundManager soundManager;
    public KTSlider staminaSlider;
    public AdventuresPanel adventuresPanel;
    public GameObject pausePanel;
    public GameObject gameOverPanel;
    public GameObject messagePanel;
    public GameObject gameOverExtraItems;
    public GameObject loadingPanel;
    public GameObject joystick;
    public RadarSystem radarSystem;
    public GunHanddle gunHandle;
    public UILabel currencyLabel;
    public UILabel gameOverLabel;
    public Transform gameOverSpriteTransform;
    public float gameOverNormalYPos = 60.0f;
    public float gameOverSpecialYPos = 140.0f;
    public float maxTerrainXPos;
    public float maxTerrainZPos;
    public GameObject terrain;

    /// <summary>
    /// Set by the first Awake and cleared only by that instance's OnDestroy.
    /// </summary>
    private static GameController sharedInstance;
    private bool isUsingControls;
    private bool canShowCrossHair;
    private int collectedCurrency;
    private int battleWonCount;
    private int adventuresCompleteBonus;
    /// <summary>
    /// Drives CanInteract and HasGameStarted. Start sets NotStarted, the start paths set Started,
    /// PauseGame toggles Paused and ShowGameOverItems sets Ended.
    /// </summary>
    private Constants.GameState state;
    private Constants.ExtraType adventuresExtra;
    private Constants.EnemyType[] adventuresEnemyTypes;
    private Constants.EnemyType adventuresEnemyParent;
    /// <summary>
    /// Remaining kills per target, parallel to adventuresEnemyTypes; all zeros means the adventure
    /// is won.
    /// </summary>
    private int[] adventuresCompleteValues;
    private int extraCount;
    private int maxEnemyCount;
    private string winMessage;

    /// <summary>
    /// Only the first controller registers; a later one stays unreachable through SharedController.
    /// </summary>
    private void Awake()
    {
        if (sharedInstance == null)
        {
            sharedInstance = this;
        }
    }

    /// <summary>
    /// Subscribe and unsubscribe are paired so a disabled controller no longer receives the
    /// empty-stamina event.
    /// </summary>
    private void OnEnable()
    {
        staminaSlider.SliderEmpty += SliderEmpty;
    }

    private void OnDisable()
    {
        staminaSlider.SliderEmpty -= SliderEmpty;
    }

    /// <summary>
    /// Gives the slider the game time, zeroes the counters and leaves the state at NotStarted until
    /// a start path runs.
    /// </summary>
    private void Start()
    {
        canShowCrossHair = false;
        Controller.Init();
        isUsingControls = false;
        int time = Controller.GetGameTime();
        staminaSlider.Init(time);
        collectedCurrency = 0;
        battleWonCount = 0;
        adventuresCompleteBonus = 0;

        extraCount = 0;

        // Refreshes the currency label; a zero value adds nothing and counts no kill.
        UpdateData(0);
        state = Constants.GameState.kGameStateNotStarted;
        adventuresExtra = Constants.ExtraType.kExtraNone;
        adventuresEnemyParent = Constants.EnemyType.kEnemyNone;

        if (Controller.GetGameType() != Constants.GameType.kGameTypeAdventures)
        {
            Controller.UpdateGamePlayCount();

            // This panel is shown here and again in HideLoadingPanel, which hides it after 4.5
            // seconds.
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                messagePanel.SetActive(true);
            }
        }
        else
        {
            string heading = string.Empty;
            string description = string.Empty;

            Constants.AdventuresData data = Controller.GetAdventuresData();
            heading = data.Heading();
            description = data.Description();
            winMessage = data.WinMessage();
            adventuresCompleteBonus = data.BonusValue();

            adventuresExtra = data.Extra();
            extraCount = data.ExtraCount();

            maxEnemyCount = data.TotalCount();

            // Copies kill counts and target types pairwise up to the kill-count length; the first
            // target type becomes the only type the generator spawns.
            adventuresCompleteValues = new int[data.KillCount().Length];
            adventuresEnemyTypes = new Constants.EnemyType[data.TargetType().Length];
            adventuresEnemyParent = data.TargetType()[0];

            for (int i = 0; i < adventuresCompleteValues.Length; i++)
            {
                adventuresCompleteValues[i] = data.KillCount()[i];
                adventuresEnemyTypes[i] = data.TargetType()[i];
            }

            adventuresPanel.Init(Constants.AdventuresPanelType.kAdventuresPanelStart, "Adventure " + Controller.adventureNumber, heading, description, -1);
        }

        terrain.SetActive(true);
        StartCoroutine(HideLoadingPanel());
    }

    /// <summary>
    /// Closes the loading panel after one second of scaled time. Desktop play starts at once and
    /// mobile waits for HideMessagePanel, while adventures do not start here and begin only in
    /// AdventuresPlayClicked.
    /// </summary>
    private IEnumerator HideLoadingPanel()
    {
        yield return new WaitForSeconds(1.0f);
        loadingPanel.SetActive(false);

        if (Controller.GetGameType() != Constants.GameType.kGameTypeAdventures)
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                messagePanel.SetActive(true);
                StartCoroutine(HideMessagePanel());
            }
            else
            {
                state = Constants.GameState.kGameStateStarted;
                messagePanel.SetActive(false);
                StartCoroutine(EnableComps());
            }

            if (Controller.GetGameType() == Constants.GameType.kGameTypeBattles)
            {
                soundManager.PlayBattleStartSound();
            }
        }

        StartCoroutine(player.PlayStartingSound());
    }

    /// <summary>
    /// The short wait moves enabling to a later frame. Enemy generation begins only here, once the
    /// state is Started.
    /// </summary>
    private IEnumerator EnableComps()
    {
        yield return new WaitForSeconds(0.01f);
        player.GetComponent<FPSInputController>().enabled = true;
        radarSystem.enabled = true;
        canShowCrossHair = true;
        gunHandle.SwitchGun(0);
        CallEnemyGenerator();
    }

    private void Update()
    {
        // Stamina drains only while Started, so pause, game over and the pre-start screens freeze
        // it.
        if (CanInteract && HasGameStarted)
        {
            staminaSlider.UpdateSlider();
        }

        // On Android the Escape key corresponds to the back button, which leaves for the menu.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                HomePressed();
            }
        }
    }

    private void OnDestroy()
    {
        // Clears only when this is the registered instance, so the next scene's controller can
        // register.
        if (sharedInstance == this)
        {
            sharedInstance = null;
        }
    }

    /// <summary>
    /// Kills the player, then calls ShowGameOverItems with no stars, which in adventures means
    /// failure.
    /// </summary>
    private void SliderEmpty()
    {
        player.Die();

        if (Controller.GetGameType() == Constants.GameType.kGameTypeBattles)
        {
            gameOverLabel.text = "You Lost, Try Again";
            soundManager.PlayLoseSound();
        }

        ShowGameOverItems();
    }

    /// <summary>
    /// The label is written after ShowGameOverItems has shown the panel.
    /// </summary>
    private void BattleWon()
    {
        ShowGameOverItems();
        gameOverLabel.text = "You Won!";

        soundManager.PlayWinSound();
    }

    /// <summary>
    /// Runs once because the first call sets Ended and stops generation. Adventures succeed only
    /// with 3 stars, which pays the bonus, unlocks the next adventure and saves its stars. Other
    /// modes show the game-over panel.
    /// </summary>
    private void ShowGameOverItems(int stars = -1)
    {
        if (state != Constants.GameState.kGameStateEnded)
        {
            state = Constants.GameState.kGameStateEnded;
            enemyGenerator.StopGeneration();

            if (Controller.GetGameType() == Constants.GameType.kGameTypeAdventures)
            {
                if (stars == 3)
                {
                    UpdateData(adventuresCompleteBonus);
                    Controller.UpdateCurrency(adventuresCompleteBonus);
                    adventuresPanel.Init(Constants.AdventuresPanelType.kAdventuresPanelCompleted, "Adventure Complete", string.Empty, winMessage, 3);
                    Controller.UnlockAdventure(Controller.adventureNumber + 1);
                    Controller.SetAventureStars(Controller.adventureNumber, 3);
                    soundManager.PlayWinSound();
                }
                else
                {
                    adventuresPanel.Init(Constants.AdventuresPanelType.kAdventuresPanelFailed, "Adventure Failed", string.Empty, "Try Again Hunter", 0);
                    soundManager.PlayLoseSound();
                }
            }
            else
            {
                gameOverPanel.SetActive(true);
                UpdateGameOverUI();
            }

            gunHandle.StopZooming();
            canShowCrossHair = false;
            int gameOverCount = Controller.UpdateGameOverCount();
            print("gameOverCount= " + gameOverCount);

            // Shows an interstitial on every even game-over count from 2: counts 2, 4 and 6 show
            // it, while 1, 3 and 5 do not.
            if (gameOverCount % 2 == 0 && gameOverCount > 1)
            {
                AdManager.ShowInterstial();
            }
        }
    }

    private void UpdateGameOverUI()
    {
        int gamePlayCount = Controller.GetGamePlayCount();
        float yPos = 0.0f;

        // Extra items appear on the first play, or on the third and fifth when stamina points are
        // 3 or fewer, and the sprite then moves to the special height. For example, play 3 with 2
        // points uses gameOverSpecialYPos.
        if (gamePlayCount == 1 || ((gamePlayCount == 3 || gamePlayCount == 5) && Controller.GetStaminaPoints() <= 3))
        {
            gameOverExtraItems.SetActive(true);
            yPos = gameOverSpecialYPos;
        }
        else
        {
            yPos = gameOverNormalYPos;
        }

        gameOverSpriteTransform.localPosition = new Vector3(gameOverSpriteTransform.localPosition.x,
                                                            yPos,
                                                            gameOverSpriteTransform.localPosition.z);
    }

    private void LoadLevel(string levelName)
    {
        // Unpausing first restores Time.timeScale to 1, which would otherwise carry over into the
        // loaded scene.
        if (pausePanel.activeSelf)
        {
            PauseGame(false);
        }

        if (gameOverPanel.activeSelf)
        {
            gameOverPanel.SetActive(false);
        }

        if (adventuresPanel.gameObject.activeSelf)
        {
            adventuresPanel.gameObject.SetActive(false);
        }

        messagePanel.SetActive(true);
        Resources.UnloadUnusedAssets();
        Application.LoadLevel(levelName);
    }

    /// <summary>
    /// Mobile start path: after 4.5 seconds the message closes and play begins.
    /// </summary>
    private IEnumerator HideMessagePanel()
    {
        yield return new WaitForSeconds(4.5f);

        messagePanel.SetActive(false);
        state = Constants.GameState.kGameStateStarted;
        StartCoroutine(EnableComps());
    }

    private void CheckKeyboardControls()
    {
    }

    /// <summary>
    /// Returns null before the first Awake or after that instance is destroyed.
    /// </summary>
    public static GameController SharedController()
    {
        return sharedInstance;
    }

    public bool UsingControls
    {
        get { return isUsingControls; }
    }

    /// <summary>
    /// Maps each enemy type to a number from 1 to 9; kEnemyNone and unlisted values give 0.
    /// </summary>
    public int GetEnemyTypeNumber(Constants.EnemyType type)
    {
        int number = 0;

        switch (type)
        {
            case Constants.EnemyType.kEnemySeaGull:
                number = 1;
                break;

            case Constants.EnemyType.kEnemySmallCroc:
                number = 6;
                break;

            case Constants.EnemyType.kEnemyDuck:
                number = 5;
                break;

            case Constants.EnemyType.kEnemyStork:
                number = 2;
                break;

            case Constants.EnemyType.kEnemyBigCroc:
                number = 7;
                break;

            case Constants.EnemyType.kEnemyOwl:
                number = 8;
                break;

            case Constants.EnemyType.kEnemyWarthog:
                number = 4;
                break;

            case Constants.EnemyType.kEnemyEagle:
                number = 9;
                break;

            case Constants.EnemyType.kEnemyDeer:
                number = 3;
                break;
        }

        return number;
    }

    /// <summary>
    /// Unlisted types, including kEnemyNone, get an empty string.
    /// </summary>
    public string GetEnemyTag(Constants.EnemyType type)
    {
        string enemyTag = string.Empty;

        switch (type)
        {
            case Constants.EnemyType.kEnemySeaGull:
                enemyTag = "SeaGull";
                break;

            case Constants.EnemyType.kEnemySmallCroc:
                enemyTag = "SmallCroc";
                break;

            case Constants.EnemyType.kEnemyDuck:
                enemyTag = "Duck";
                break;

            case Constants.EnemyType.kEnemyStork:
                enemyTag = "Stork";
                break;

            case Constants.EnemyType.kEnemyBigCroc:
                enemyTag = "BigCroc";
                break;

            case Constants.EnemyType.kEnemyOwl:
                enemyTag = "Owl";
                break;

            case Constants.EnemyType.kEnemyWarthog:
                enemyTag = "Warthog";
                break;

            case Constants.EnemyType.kEnemyEagle:
                enemyTag = "Eagle";
                break;

            case Constants.EnemyType.kEnemyDeer:
                enemyTag = "Deer";
                break;
        }

        return enemyTag;
    }

    /// <summary>
    /// Adds val to the session currency and its label. Only positive values count as a kill:
    /// battles count each one, and adventures match the type and extra against the targets.
    /// </summary>
    public void UpdateData(int val, Constants.EnemyType type = Constants.EnemyType.kEnemyNone, Constants.ExtraType extra = Constants.ExtraType.kExtraNone)
    {
        collectedCurrency += val;
        currencyLabel.text = collectedCurrency.ToString();

        if (val > 0)
        {
            if (Controller.GetGameType() == Constants.GameType.kGameTypeBattles)
            {
                UpdateBattleWonCount();
            }
            else if (Controller.GetGameType() == Constants.GameType.kGameTypeAdventures)
            {
                UpdateAdventuresCount(type, extra);
            }
        }
    }

    public void ReduceEnemies(KTEnemy enemy)
    {
        enemyGenerator.ReduceEnemies(enemy);
    }

    /// <summary>
    /// A timeScale of 0 also freezes scaled-time waits such as WaitForSeconds, and the state change
    /// stops stamina drain through CanInteract.
    /// </summary>
    public void PauseGame(bool isPaused)
    {
        if (isPaused)
        {
            state = Constants.GameState.kGameStatePaused;
            Time.timeScale = 0;
        }
        else
        {
            state = Constants.GameState.kGameStateStarted;
            Time.timeScale = 1;
        }

        pausePanel.SetActive(isPaused);
    }

    public void HomePressed()
    {
        LoadLevel("MenuScene");
    }

    public void RestartPressed()
    {
        // Reloads the current scene, which reruns Start from scratch.
        LoadLevel(Application.loadedLevelName);
    }

    public void ApplyPlayerDamage(int damageValue)
    {
        staminaSlider.UpdateSliderValue(damageValue);
    }

    /// <summary>
    /// The equality check calls BattleWon only on the kill that brings the count to
    /// battleEnemyCount.
    /// </summary>
    private void UpdateBattleWonCount()
    {
        battleWonCount++;

        if (battleWonCount == Controller.battleEnemyCount)
        {
            BattleWon();
        }
    }

    /// <summary>
    /// Credits the first target entry whose type matches, and only when the kill's extra equals the
    /// adventure's extra.
    /// </summary>
    private void UpdateAdventuresCount(Constants.EnemyType type, Constants.ExtraType extra)
    {
        for (int i = 0; i < adventuresEnemyTypes.Length; i++)
        {
            if (adventuresEnemyTypes[i] == type && extra == adventuresExtra)
            {
                RegisterAdventure(type, i);
                break;
            }
        }
    }

    private void RegisterAdventure(Constants.EnemyType type, int index)
    {
        // Counts stop at zero, so extra kills of a finished target change nothing.
        if (adventuresCompleteValues[index] > 0)
        {
            adventuresCompleteValues[index]--;
        }

        if (ShouldEndAdventure())
        {
            ShowGameOverItems(3);
        }
    }

    /// <summary>
    /// Sums the remaining kills. For example, [2, 0] becomes [1, 0] after one kill and does not end
    /// the adventure, while one more kill gives [0, 0] and does.
    /// </summary>
    private bool ShouldEndAdventure()
    {
        int sum = 0;

        for (int i = 0; i < adventuresCompleteValues.Length; i++)
        {
            sum += adventuresCompleteValues[i];
        }

        if (sum == 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Before the game starts this begins play; afterwards it raises the adventure number up to
    /// maxAdventures and reloads the scene.
    /// </summary>
    public void AdventuresPlayClicked()
    {
        if (!HasGameStarted)
        {
            messagePanel.SetActive(false);
            adventuresPanel.gameObject.SetActive(false);
            state = Constants.GameState.kGameStateStarted;
            StartCoroutine(EnableComps());
        }
        else
        {
            if (Controller.adventureNumber < Controller.maxAdventures)
            {
                Controller.adventureNumber++;
            }

            RestartPressed();
        }
    }

    public void PlayBackgroundSound(bool isDay)
    {
        soundManager.PlayBackgroundSound(isDay);
    }

    /// <summary>
    /// In normal and battle games these are the Start defaults (no extra, no parent type and zero
    /// counts), and Init does not use them in those modes.
    /// </summary>
    public void CallEnemyGenerator()
    {
        enemyGenerator.Init(adventuresExtra, extraCount, adventuresEnemyParent, maxEnemyCount);
    }

    public void UpgradesPressed()
    {
        Controller.shouldSwitchToUpgrades = true;
        HomePressed();
    }

    /****  Some utility methods  ***/
    public bool CanInteract
    {
        // True only in the Started state; Paused, Ended and NotStarted all block interaction.
        get
        {
            if (state == Constants.GameState.kGameStateStarted)
            {
                return true;
            }

            return false;
        }
    }

    public bool HasGameStarted
    {
        // True in every state except NotStarted, including Paused and Ended.
        get
        {
            if (state == Constants.GameState.kGameStateNotStarted)
            {
                return false;
            }

            return true;
        }
    }

    public bool ShowCrossHair
    {
        get { return canShowCrossHair; }
    }
}
