/*
 * Runs the approach for each wave with two towers that swap roles. The tower that was current
 * scrolls away as the spare, while the new current tower slides in from startPosX to a random
 * stop, carrying the enemy on its characterPoint. StartSpawning swaps the towers and starts the
 * Spawn coroutine. Spawn moves the ground, waits, resets the enemy, moves the towers every frame,
 * then stops the ground and readies the player. ChangeSpawnObjects applies a theme's tower sprite
 * and replaces the enemy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public Enemy enemy;
    public Tower currentTower;
    public Tower spareTower;
    public List<SpriteThemeConformity> towerThemes;
    public List<EnemyThemeConformity> enemyThemes;

    public EnvironmentController environmentController;

    public Vector2 minTowerSpawnPos;
    public Vector2 maxTowerSpawnPos;
    public float startPosX;
    public float finishPosX;
    public float spawnPosX;

    private float moveSpeed = 0;

    public void StartSpawning(float towerMoveSpeed, float spawnDelay, bool isFirstWave)
    {
        GameController.Instance.playerCharacter.SetCharacterState(Character.CharacterState.Walk);

        Tower tTower = currentTower;
        // The tower that held the last enemy becomes the spare and scrolls off.
        currentTower = spareTower;
        spareTower = tTower;

        moveSpeed = towerMoveSpeed;

        if (isFirstWave)
        {
            // On the first wave the spare is placed at finishPosX and both towers are turned on.
            spareTower.transform.position = new Vector3(finishPosX, spareTower.transform.position.y, spareTower.transform.position.z);
            currentTower.gameObject.SetActive(true);
            spareTower.gameObject.SetActive(true);
        }

        StartCoroutine(Spawn(spawnDelay));
    }

    public void StopSpawning()
    {
        currentTower.gameObject.SetActive(false);
        spareTower.gameObject.SetActive(false);
    }

    public void ChangeSpawnObjects(GameController.Theme theme)
    {
        // Each theme needs an entry in both lists, because the Find results are used without a
        // null check.
        Sprite spriteTowerSelect = towerThemes.Find(item => { return item.theme == theme; }).sprite;

        currentTower.spriteRenderer.sprite = spriteTowerSelect;
        spareTower.spriteRenderer.sprite = spriteTowerSelect;

        if (enemy != null)
        {
            Destroy(enemy.gameObject);
        }
        enemy = Instantiate(enemyThemes.Find(item => { return item.theme == theme; }).enemy);

        enemy.transform.SetParent(transform);
        // The new enemy stays inactive until Spawn calls ResetCharacter, which turns it back on.
        enemy.gameObject.SetActive(false);
    }

    #region Private methods

    IEnumerator Spawn(float spawnDelay)
    {
        environmentController.StartMovingGroud(moveSpeed);

        yield return new WaitForSeconds(spawnDelay);

        enemy.transform.SetParent(currentTower.characterPoint);
        enemy.transform.position = currentTower.characterPoint.position;
        enemy.ResetCharacter();

        var posX = UnityEngine.Random.Range(minTowerSpawnPos.x, maxTowerSpawnPos.x);
        var posY = UnityEngine.Random.Range(minTowerSpawnPos.y, maxTowerSpawnPos.y);

        float totalLengthX = maxTowerSpawnPos.x - minTowerSpawnPos.x;
        float scaleX = posX - minTowerSpawnPos.x;
        // Stops nearer minTowerSpawnPos.x sit lower. With x running from 2 to 6 and posX at 3,
        // scaleX is 0.75 and posY drops by 2.25, then it is clamped to the minimum y.
        scaleX = (totalLengthX - scaleX) / totalLengthX;
        posY -= 3f * scaleX;

        if (posY < minTowerSpawnPos.y)
            posY = minTowerSpawnPos.y;

        currentTower.transform.position = new Vector3(startPosX, posY, currentTower.transform.position.z);

        // The spare must reach spawnPosX before the current tower starts to move.
        while (spareTower.transform.position.x > spawnPosX)
        {
            MovingTower(spareTower);
            yield return null;
        }

        while (currentTower.transform.position.x > posX)
        {
            MovingTower(currentTower);
            // The spare scrolls on to the finish point a step each frame while the current tower
            // moves.
            if (spareTower.transform.position.x > finishPosX)
            {
                MovingTower(spareTower);
            }
            yield return null;
        }

        environmentController.StopMovingGround();
        GameController.Instance.playerCharacter.SetCharacterState(Character.CharacterState.Idle);
        GameController.Instance.playerCharacter.isReadyForShot = true;
    }

    private void MovingTower(Tower tower)
    {
        // Moves the tower left by moveSpeed units per second, independent of frame rate.
        tower.transform.position = tower.transform.position + Vector3.left * Time.deltaTime * moveSpeed;
    }
    #endregion
}
