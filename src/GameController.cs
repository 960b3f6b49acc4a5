/*
 * Runs the game's states. While PLAYING, it scores forward movement, raises difficulty on one
 * timer, spawns a random attack on another, and kills a ninja that drops below the view. While
 * DYING, it waits for the ninja to fall out of view, then records the stars, resets the camera,
 * terrain, ninja and menu, and returns to MENU. StartGame zeroes the run and switches to PLAYING.
 * This class never sets DYING itself.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves the game from the menu to a run and back: score, difficulty steps, attacks, and the end of
/// a run once the dead or fallen ninja has left the view.
/// </summary>
public class GameController : MonoBehaviour
{
    public Ninja NinjaRef;
    public MainMenu MainMenuRef;
    public InGameHud InGameHudRef;
    public TerrainController TerrainControllerRef;
    public List<PrefabStructure> AttackPrefabs;
    public EnemyMoveToPosition ShootPosition;
    public EnemyMoveToPosition DropPosition;
    public float AttackInterval;
    public float DifficultyInterval;
    public float MaxSpeedStep;

    protected float _score;
    protected int _difficulty;
    protected float _attackTimer;
    protected float _difficultyTimer;
    protected float _lastNinjaX;
    protected Vector3 _cameraStartPosition;

    #region Monobehaviour
    public void Start()
    {
        Globals.GameState = Globals.State.MENU;
        _cameraStartPosition = Camera.main.transform.position;
    }

    public void Update()
    {
        if (Globals.GameState == Globals.State.PLAYING)
        {
            // Only forward movement scores, multiplied by difficulty + 1: moving 2 units at
            // difficulty 1 adds 2 * 2 = 4.
            float forward = NinjaRef.transform.position.x - _lastNinjaX;
            _lastNinjaX = NinjaRef.transform.position.x;
            if (forward > 0)
            {
                _score += forward * (_difficulty + 1);
            }
            UpdateLabels();

            _difficultyTimer += Time.deltaTime;
            // The timer keeps growing past DifficultyInterval while the ninja is under max speed,
            // so the step comes on the first frame max speed is reached.
            if (_difficultyTimer >= DifficultyInterval && NinjaRef.AtMaxSpeed())
            {
                _difficultyTimer = 0;
                _difficulty++;
                NinjaRef.IncreaseMaxSpeed(MaxSpeedStep);
                InGameHudRef.FadeChangeDifficultyOut();
            }

            _attackTimer += Time.deltaTime;
            if (_attackTimer >= AttackInterval)
            {
                // The timer is reset to zero rather than reduced by the interval, so the frame's
                // leftover time is dropped.
                _attackTimer = 0;
                SpawnAttack();
            }

            // A fall into a pit.
            if (NinjaBelowView())
            {
                NinjaRef.Kill();
            }
        }
        else if (Globals.GameState == Globals.State.DYING && NinjaBelowView())
        {
            // The stars shown equal the number of difficulty steps reached during the run.
            Globals.StarsToDisplay = _difficulty;
            Globals.GameState = Globals.State.MENU;
            Camera.main.transform.position = _cameraStartPosition;
            TerrainControllerRef.ResetTerrain();
            NinjaRef.Restart(true);
            MainMenuRef.Reset();
        }
    }
    #endregion Monobehaviour

    public void StartGame()
    {
        _score = 0;
        _difficulty = 0;
        _attackTimer = 0;
        _difficultyTimer = 0;
        _lastNinjaX = NinjaRef.transform.position.x;
        UpdateLabels();
        InGameHudRef.HideDifficlty();
        Globals.GameState = Globals.State.PLAYING;
    }

    protected void UpdateLabels()
    {
        InGameHudRef.ScoreLabel.text = ((int)_score).ToString();
        InGameHudRef.MultiplierLabel.text = "x" + (_difficulty + 1);
    }

    protected void SpawnAttack()
    {
        PrefabStructure attack = AttackPrefabs[Random.Range(0, AttackPrefabs.Count)];
        Vector3 position;
        if (attack.Attack == PrefabStructure.AttackType.Shoot)
        {
            // A shot spawns at the marker's current world position, which moves with the camera.
            ShootPosition.PointObscructed(true);
            position = ShootPosition.transform.position;
        }
        else
        {
            position = DropPosition.transform.position;
            DropPosition.PositionIntercepted(NinjaRef.transform.position, ref position);
        }
        GameObject spawned = Instantiate(attack.ObjectPrefab);
        spawned.transform.position = position;
    }

    protected bool NinjaBelowView()
    {
        MyCamera camera = Camera.main.GetComponent<MyCamera>();
        // Below view means under the camera's bottom edge: with the camera at y 0 and a view 10
        // high, the line is at -5.
        return NinjaRef.transform.position.y < camera.transform.position.y - camera.GetSize().y / 2;
    }
}
