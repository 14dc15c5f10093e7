/*
 * Runs one shooter session from start to finish and keeps the player's coins and high score in
 * step with it. Awake loads or creates the player data, builds the character, picks a theme and
 * requests the Start state. SetGameState first runs side effects for the requested state. It then
 * tweens the camera and the player container to positions from GameStatesInfo, and
 * DeferredChangeState commits the state after a delay and switches the UI screen. While a session
 * runs, handlers on the enemy and the player award coins and score, spawn the next wave and end
 * the game. FinishGameSession removes those handlers again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameAnalyticsSDK;
using UnityEngine;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Random.Range with int arguments excludes its upper bound, so the code adds 1 to each
    /// maximum: a headshot pays 7 to 10 coins and a body shot pays 3 to 6.
    /// </summary>
    public const int MIN_HEADSHOT_COINS_NUM = 7;
    public const int MAX_HEADSHOT_COINS_NUM = 10;

    public const int MIN_BODYSHOT_COINS_NUM = 3;
    public const int MAX_BODYSHOT_COINS_NUM = 6;

    /// <summary>
    /// These coins are added on top of the headshot range on every third headshot in a row.
    /// </summary>
    public const int MIN_BONUS_COINS_NUM = 8;
    public const int MAX_BONUS_COINS_NUM = 13;

    /// <summary>
    /// Seconds to wait after an enemy dies before the next wave is spawned.
    /// </summary>
    public const float ENEMY_DIE_ANIMATION_TIME = 0.25f;


    public enum Theme
    {
        Cyan,
        Pink,
        Red,
        Violet
    }

    /// <summary>
    /// Finish_To_Game is never committed as a state. SetGameState only uses it to look up the
    /// position the player container jumps to when going from Finish to Game.
    /// </summary>
    public enum GameState
    {
        Start = 0,
        CharacterShop = 1,
        SpellShop = 2,
        Pause = 3,
        Finish = 4,
        Bank = 5,
        Game = 6,
        Finish_To_Game = 7,
    }

    public float moveSpeed = 10f;
    public float spawnDelayForFirstWave = 2f;
    public Action<int> onScoreChanged;
    public Action onBonus;
    /// <summary>
    /// Raised by DeferredChangeState only after currentState has been updated. While the game is
    /// paused, BulletsMiss subscribes RetryToEnemyShot to it.
    /// </summary>
    private Action onStateChanged;
    private Theme currentTheme;
    private GameState currentState;
    /// <summary>
    /// nextState is set as soon as a transition begins. previousState and currentState change only
    /// when the transition is committed.
    /// </summary>
    private GameState previousState;
    private GameState nextState;
    private int currentScore;

    public List<GameStateInfo> GameStatesInfo;
    public Transform playerContainer;
    public UIManager uiManager;
    public EnemySpawner enemySpawner;
    public EnemyDropAnimator enemyDropAnimator;
    public PlayerData playerData;
    [HideInInspector]
    public Player playerCharacter;
    [HideInInspector]
    public CharacterGameItem characterInEdit;
    [HideInInspector]
    public int coinsForThisShot;
    [HideInInspector]
    public int headShotCount;
    [HideInInspector]
    public int headShotInARow;
    private bool isRecord;
    /// <summary>
    /// Set by BuyBack and cleared by the next ResetGameInfo. While it is set, score and headshot
    /// counters survive into the resumed game and the theme is kept.
    /// </summary>
    private bool isBuyBack;
    private static GameController instance = null;

    /// <summary>
    /// Returns the cached instance, otherwise the first GameController found in the scene, and only
    /// if there is none, a component on a newly created GameObject.
    /// </summary>
    public static GameController Instance
    {
        get
        {
            if (instance== null)
            {
                instance = FindObjectOfType<GameController>();
            }

            if (instance == null)
            {
                GameObject go = new GameObject();
                instance = go.AddComponent<GameController>();
                go.name = "GameController";
            }

            return instance;
        }
    }

    public Theme CurrentTheme
    {
        get { return currentTheme; }
    }

    public GameState CurrentState
    {
        get { return currentState; }
    }

    public GameState PreviousState
    {
        get { return previousState; }
    }

    public GameState NextState
    {
        get { return nextState; }
    }

    public int CurrentScore
    {
        get { return currentScore; }
        private set
        {
            // A notification goes out only on a real change, so resetting a score that is already
            // 0 raises nothing.
            if (value != currentScore)
            {
                currentScore = value;
                raiseOnScoreChanged(currentScore);
            }
        }
    }

    public bool IsRecord
    {
        get
        {
            return isRecord;
        }
    }

    public static bool missed;
    public GameState prevState;
    public GameState newStateOut;

    /// <summary>
    /// CurrentState still holds the old state here, because the commit is deferred. For example,
    /// Finish to Game without a buy-back changes the theme and starts a new game, while Pause to
    /// Game just resumes. If GameStatesInfo has no entry for newState, nothing moves and the state
    /// is never committed.
    /// </summary>
    public void SetGameState(GameState newState)
    {
        switch (newState)
        {
            case GameState.Start:
                if (currentState == GameState.Finish)
                {
                    playerCharacter.animator.CrossFade("revival", 0f);
                    playerCharacter.shoulder.rotation = new Quaternion();
                }
                break;
            case GameState.CharacterShop:
                playerCharacter.ResetCharacter();
                break;
            case GameState.SpellShop:
                break;
            case GameState.Pause:
                break;
            case GameState.Finish:
                break;
            case GameState.Bank:
                break;
            case GameState.Game:
                GameAnalytics.NewDesignEvent("Start:" + playerCharacter.gameObject.name);
                if (CurrentState == GameState.Finish && !isBuyBack)
                {
                    ChangeTheme();
                }
                // Coming from any state other than Pause or Game starts a fresh session.
                if (CurrentState != GameState.Pause && CurrentState != GameState.Game)
                {
                    NewGameStarted();
                }
                break;
            default:
                break;
        }

        GameStateInfo gameStateInfo = GameStatesInfo.Find((GameStateInfo info) => { return info.stateType == newState; });

        if (gameStateInfo != null)
        {
            // The entry is chosen by the state being left, and it supplies the tween time, the
            // delay before the commit and the UI hide time.
            StateTransitionTime transitionTime = gameStateInfo.transitionTime.Find((StateTransitionTime item) => { return item.fromStateType == CurrentState; });
            MoveCamera(gameStateInfo.cameraTransform.position, gameStateInfo.cameraSize, transitionTime.moveTime);

            // Snapping the container here first makes the following tween start from the
            // Finish_To_Game position instead of the finish screen position.
            if (CurrentState == GameState.Finish && newState == GameState.Game)
            {
                GameStateInfo finish_To_Game = GameStatesInfo.Find((GameStateInfo info) => { return info.stateType == GameState.Finish_To_Game; });

                playerContainer.position = finish_To_Game.characterTransform.position;
            }

            StartCoroutine(MoveGameObject(playerContainer.gameObject, gameStateInfo.characterTransform.position, transitionTime.moveTime));
            StartCoroutine(ChangeScale(playerContainer.gameObject, gameStateInfo.characterTransform.localScale, transitionTime.moveTime));

            StartCoroutine(DeferredChangeState(newState, transitionTime.changeStateTime, transitionTime.animationHideTime));
        }
    }

    /// <summary>
    /// The player has to exist before SetGameState(Start), which uses playerCharacter when the
    /// previous state is Finish. The saved data is read only when the "Data" key exists.
    /// </summary>
    protected void Awake()
    {
        if (PlayerPrefs.HasKey("Data"))
        {
            playerData = PlayerData.LoadData();
        }
        else
        {
            playerData = new PlayerData();
            playerData.Init();
        }

        CreatePlayer(playerData.CurrentCharacterItem, playerData.CurrentSpellItem);

        ChangeTheme();
        ManagerSounds.PlayBackground("background");
        uiManager.SetCoinsCount();
        SetGameState(GameState.Start);
    }

    void RetryToEnemyShot()
    {
        Debug.Log("**************************");
        // This runs on any state change until the game has actually resumed, and answers the miss
        // once.
        if (CurrentState == GameState.Game)
        {
            onStateChanged -= RetryToEnemyShot;
            BulletsMiss(string.Empty);
        }
    }

    /// <summary>
    /// Each of the four themes is equally likely, and the new one can be the same as the current
    /// one. The environment and the spawned objects are switched together.
    /// </summary>
    private void ChangeTheme()
    {
        Array themes = Enum.GetValues(typeof(Theme));

        currentTheme = (Theme)themes.GetValue(UnityEngine.Random.Range(0, themes.Length));

        enemySpawner.environmentController.ChangeEnvironment(CurrentTheme);
        enemySpawner.ChangeSpawnObjects(CurrentTheme);
    }

    /// <summary>
    /// Resets the counters, starts the first wave with its delay and subscribes the session
    /// handlers.
    /// </summary>
    private void NewGameStarted()
    {
        ResetGameInfo();

        enemySpawner.StartSpawning(moveSpeed, spawnDelayForFirstWave, true);
        // Handlers are added on every new game; FinishGameSession removes them again.
        enemySpawner.enemy.onShooted += ShootedEnemy;
        enemySpawner.enemy.onDied += SpawnNextWave;
        playerCharacter.onDied += GameOver;
    }

    private void ResetGameInfo()
    {
        coinsForThisShot = 0;
        if (!isBuyBack)
        {
            CurrentScore = 0;
            headShotCount = 0;
            headShotInARow = 0;
        }
        else
        {
            isBuyBack = false;
        }
        // A new or restarted game drops any retry still waiting from a miss made during a pause.
        onStateChanged -= RetryToEnemyShot;
        playerCharacter.ResetCharacter();
    }

    private void SpawnNextWave()
    {
        // Uses zero spawn delay and false for the first-wave flag, unlike the session's opening
        // wave.
        StartCoroutine(DeferredStartSpawning(ENEMY_DIE_ANIMATION_TIME));
    }

    IEnumerator DeferredStartSpawning(float time)
    {
        yield return new WaitForSeconds(time);
        enemySpawner.StartSpawning(moveSpeed, 0f, false);
    }

    /// <summary>
    /// Pays coins for a hit and keeps the headshot streak. For example, on the third headshot in a
    /// row the bonus b is between 8 and 13, and the shot pays between 7+b and 10+b, so 15 to 23
    /// coins. The streak then restarts from 0. A body shot breaks the streak. Every hit adds
    /// exactly 1 to the score.
    /// </summary>
    private void ShootedEnemy(bool isHeadShot)
    {
        if (isHeadShot)
        {
            headShotCount++;
            headShotInARow++;

            int bonusCoins = 0;

            if (headShotInARow == 3)
            {
                bonusCoins = UnityEngine.Random.Range(MIN_BONUS_COINS_NUM, MAX_BONUS_COINS_NUM + 1);
                headShotInARow = 0;
                raiseOnBonus();
            }

            coinsForThisShot = UnityEngine.Random.Range(MIN_HEADSHOT_COINS_NUM + bonusCoins, MAX_HEADSHOT_COINS_NUM + 1 + bonusCoins);
        }
        else
        {
            headShotInARow = 0;
            coinsForThisShot = UnityEngine.Random.Range(MIN_BODYSHOT_COINS_NUM, MAX_BODYSHOT_COINS_NUM + 1);
        }

        playerData.Coins += coinsForThisShot;
        uiManager.SetCoinsCount();

        CurrentScore++;

        enemyDropAnimator.SpawnAnimation(enemySpawner.enemy.transform.position, coinsForThisShot);
    }

    /// <summary>
    /// Only a score strictly above the stored high score counts as a record, so a tie gives false.
    /// </summary>
    private void GameOver()
    {
        if (CurrentScore > playerData.HighScore)
        {
            isRecord = true;
            playerData.HighScore = CurrentScore;
        }
        else
        {
            isRecord = false;
        }
        headShotInARow = 0;
        StartCoroutine(GameOverRoutine());
    }

    private IEnumerator GameOverRoutine()
    {
        // Handlers are removed and Finish is requested one second after the player dies.
        yield return new WaitForSeconds(1f);
        FinishGameSession();
        SetGameState(GameState.Finish);
    }

    private void MoveCamera(Vector3 destinationPosition, float destinationCameraSize, float moveTime)
    {
        StartCoroutine(ChangeCameraSize(destinationCameraSize, moveTime));
        StartCoroutine(MoveGameObject(Camera.main.gameObject, destinationPosition, moveTime));
    }

    /// <summary>
    /// Changes the size at a constant rate fixed from the size at the start. For example, going
    /// from 5 to 8 over 0.5 s adds 6 per second, multiplied by each frame's deltaTime. A time of
    /// zero or less sets the size at once.
    /// </summary>
    IEnumerator ChangeCameraSize(float destinationCameraSize, float time)
    {
        if (time <= 0)
        {
            Camera.main.orthographicSize = destinationCameraSize;
            yield break;
        }

        float stepCameraSize = (destinationCameraSize - Camera.main.orthographicSize) / time;

        float currentTime = 0f;
        while (currentTime <= time)
        {
            Camera.main.orthographicSize += stepCameraSize * Time.deltaTime;
            currentTime += Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Moves at a constant speed fixed at the start: the normalized direction times distance/time.
    /// For example, 4 units over 2 s gives 2 units per second. A time of zero or less teleports the
    /// object.
    /// </summary>
    IEnumerator MoveGameObject(GameObject target, Vector3 destinationPosition, float time)
    {
        if (time <= 0)
        {
            target.transform.position = destinationPosition;
            yield break;
        }

        Vector3 stepDirection = (destinationPosition - target.transform.position).normalized;
        float stepDistance = Vector3.Distance(target.transform.position, destinationPosition) / time;

        float currentTime = 0f;
        while (currentTime <= time)
        {
            target.transform.position += stepDirection * stepDistance * Time.deltaTime;
            currentTime += Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Same constant-rate scheme as MoveGameObject, applied to localScale.
    /// </summary>
    IEnumerator ChangeScale(GameObject target, Vector3 destinationScale, float time)
    {
        if (time <= 0)
        {
            target.transform.localScale = destinationScale;
            yield break;
        }

        Vector3 stepDirection = (destinationScale - target.transform.localScale).normalized;
        float stepScale = Vector3.Distance(target.transform.localScale, destinationScale) / time;

        float currentTime = 0f;
        while (currentTime <= time)
        {
            target.transform.localScale += stepDirection * stepScale * Time.deltaTime;
            currentTime += Time.deltaTime;
            yield return null;
        }
    }
    /// <summary>
    /// Starts a fresh session inside the current one. The player's onDied handler is not added
    /// here, only the enemy handlers.
    /// </summary>
    public void RestartCurrentGame()
    {
        ResetGameInfo();

        enemySpawner.StartSpawning(moveSpeed, spawnDelayForFirstWave, true);

        ChangeTheme();
        // The new theme brings a new enemy, which needs the handlers of the running game.
        enemySpawner.enemy.onShooted += ShootedEnemy;
        enemySpawner.enemy.onDied += SpawnNextWave;
        SetGameState(GameState.Game);
    }

    /// <summary>
    /// Editor-only action that also deletes the saved "Data" key, so the next Awake creates fresh
    /// player data.
    /// </summary>
    [ContextMenu("ClearPlayerPrefs")]
    public void ClearPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Editor-only action that grants 100 coins and refreshes the coin display.
    /// </summary>
    [ContextMenu("AddCoins")]
    public void AddCoins()
    {
        playerData.Coins += 100;
        uiManager.SetCoinsCount();
    }

    /// <summary>
    /// Replaces any existing character. SetParent with false keeps the prefab's local transform
    /// under the container. The spell reference points at the component on the spell prefab, and no
    /// spell instance is created.
    /// </summary>
    public void CreatePlayer(CharacterGameItem characterGameItem, GameItem spellGameItem)
    {
        if (playerCharacter != null)
        {
            Destroy(playerCharacter.gameObject);
        }

        Player newPlayer = Instantiate(characterGameItem.prefab).GetComponent<Player>();
        newPlayer.transform.SetParent(playerContainer, false);

        newPlayer.spell = spellGameItem.prefab.GetComponent<Spell>();

        playerCharacter = newPlayer;
    }

    public bool BuyCharacterItem(CharacterGameItem characterItem)
    {
        // The purchase rules live in PlayerData, and the coin display is refreshed only when the
        // purchase succeeds.
        if (playerData.BuyCharacter(characterItem))
        {
            uiManager.SetCoinsCount();
            return true;
        }

        return false;
    }

    public bool BuySpellItem(CharacterGameItem characterGameItem, GameItem spellItem)
    {
        if (playerData.BuySpell(characterGameItem, spellItem))
        {
            uiManager.SetCoinsCount();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Never lets coins go negative. With 50 coins, spending 60 returns false and leaves the
    /// balance unchanged.
    /// </summary>
    public bool SpendCoins(int coins)
    {
        if (playerData.Coins >= coins)
        {
            playerData.Coins -= coins;
            uiManager.SetCoinsCount();
            return true;
        }

        return false;
    }

    /// <summary>
    /// The order matters. The current screen starts hiding at once, and after timeForChangeState
    /// the state is committed. Listeners are notified before the new screen is set.
    /// </summary>
    private IEnumerator DeferredChangeState(GameState newState, float timeForChangeState, float timeToHide)
    {
        prevState = currentState;
        newStateOut = newState;
        nextState = newState;
        uiManager.HideCurrentScreen(timeToHide);
        yield return new WaitForSeconds(timeForChangeState);

        previousState = currentState;
        currentState = newState;
        raiseOnStateChanged();
        uiManager.SetScreen(currentState);
    }

    /// <summary>
    /// The flag has to be set before SetGameState so that the Finish to Game path keeps the theme
    /// and the score.
    /// </summary>
    public void BuyBack()
    {
        isBuyBack = true;
        SetGameState(GameState.Game);
    }

    /// <summary>
    /// A miss does nothing if the enemy is already dead. During the game the enemy shoots back at
    /// once. During a pause the shot waits until the state next becomes Game. In other states only
    /// the static missed flag is set.
    /// </summary>
    public void BulletsMiss(string spellName)
    {
        Debug.Log("0-0-0----------  1");
        if (enemySpawner.enemy.isDead)
        {
            return;
        }
        Debug.Log("0-0-0----------  2");
        missed = true;
        if (CurrentState == GameState.Game)
        {
            enemySpawner.enemy.SetCharacterState(Character.CharacterState.Shoot);
            enemySpawner.enemy.Shot();
        }
        else if (CurrentState == GameState.Pause)
        {
            onStateChanged += RetryToEnemyShot;
        }
    }

    /// <summary>
    /// Undoes what NewGameStarted subscribes and stops spawning. Removing a delegate that is not
    /// subscribed leaves the event unchanged.
    /// </summary>
    public void FinishGameSession()
    {
        enemySpawner.enemy.onDied -= SpawnNextWave;
        enemySpawner.enemy.onShooted -= ShootedEnemy;
        playerCharacter.onDied -= GameOver;
        enemySpawner.StopSpawning();
    }

    /// <summary>
    /// The null check avoids calling an event that has no subscribers.
    /// </summary>
    private void raiseOnScoreChanged(int score)
    {
        if (onScoreChanged != null)
        {
            onScoreChanged(score);
        }
    }

    private void raiseOnBonus()
    {
        if (onBonus != null)
        {
            onBonus();
        }
    }

    private void raiseOnStateChanged()
    {
        if (onStateChanged != null)
        {
            onStateChanged();
        }
    }
}
