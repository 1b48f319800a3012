/*
 * Pre-instantiates inactive enemies from the prefab array into a pool, then activates free ones at
 * randomized spots around the player. Init picks the mode. Normal games pool every type and place
 * a new wave every 10 seconds through InvokeRepeating. Adventures pool only the target type, and
 * battles pool a fixed count once with no repeats. GetEnemyToAdd rolls a weighted type and scans
 * the shared enemyList for a free instance, and AddEnemy positions and activates it and raises
 * totalEnemies, which ReduceEnemies lowers again. Init must run before any placement because it
 * creates enemyList and computes maxEnemies.
 */
using UnityEngine;

using System.Collections.Generic;

public class EnemyGenerator : MonoBehaviour
{
    /// <summary>
    /// Parent for pooled instances; Init moves it to the scene root, since the parent of a root
    /// transform is always null.
    /// </summary>
    public Transform enemyPool;
    /// <summary>
    /// Prefabs indexed 0 to 8 in the order seagull, small croc, duck, stork, big croc, owl,
    /// warthog, eagle, deer; GenerateAllEnemies and both switches in Init rely on that order.
    /// </summary>
    public KTEnemy[] enemies;
    /// <summary>
    /// Base distance from the player used by GetAddValue; battles lower it by 20 in Init.
    /// </summary>
    public float placementDifference;
    /// <summary>
    /// Pool size per type; Init sums all nine into maxEnemies for normal and battle games.
    /// </summary>
    public int maxSeagull;
    public int maxSmallCroc;
    public int maxDuck;
    public int maxStork;
    public int maxBigCroc;
    public int maxOwl;
    public int maxWarthog;
    public int maxEagle;
    public int maxDeer;

    /// <summary>
    /// Cap on placed enemies checked by PlaceEnemies; adventures overwrite the sum with the count
    /// passed to Init.
    /// </summary>
    private int maxEnemies;
    /// <summary>
    /// Placed enemies not yet reduced; AddEnemy increments it, ReduceEnemies decrements it.
    /// </summary>
    private int totalEnemies;
    private Constants.EnemyType adventuresEnemy;

    /// <summary>
    /// Holds every pooled and special instance; the free-instance search and battle placement both
    /// index into it.
    /// </summary>
    private List<KTEnemy> enemyList;

    private void Start()
    {
    }

    /// <summary>
    /// Cancels the repeating PlaceRegularEnemies call started by Init.
    /// </summary>
    private void OnDestroy()
    {
        StopGeneration();
    }

    /// <summary>
    /// Each call's index matches the prefab order in enemies, so the pool holds maxSeagull through
    /// maxDeer instances.
    /// </summary>
    private void GenerateAllEnemies()
    {
        GenerateEnemies(0, maxSeagull);
        GenerateEnemies(1, maxSmallCroc);
        GenerateEnemies(2, maxDuck);
        GenerateEnemies(3, maxStork);
        GenerateEnemies(4, maxBigCroc);
        GenerateEnemies(5, maxOwl);
        GenerateEnemies(6, maxWarthog);
        GenerateEnemies(7, maxEagle);
        GenerateEnemies(8, maxDeer);
    }

    /// <summary>
    /// Instantiates maxCount copies of one prefab, resets and deactivates them and parents them to
    /// enemyPool; a maxCount of zero or less adds nothing.
    /// </summary>
    private void GenerateEnemies(int index, int maxCount)
    {
        for (int i = 0; i < maxCount; i++)
        {
            KTEnemy obj = Instantiate(enemies[index]) as KTEnemy;
            obj.Reset();
            obj.gameObject.SetActive(false);

            enemyList.Add(obj);
            obj.transform.parent = enemyPool;
        }
    }

    /// <summary>
    /// Returns a free pooled instance or null. In adventures a single scan for adventuresEnemy is
    /// made. Otherwise the rolled type is searched, and if no instance of it is free, a different
    /// type is rolled and searched again.
    /// </summary>
    private KTEnemy GetEnemyToAdd()
    {
        KTEnemy enemyToReturn = null;

        Constants.EnemyType type = GetEnemyTypeToAdd(Constants.EnemyType.kEnemyNone);
        bool shouldContinue = true;

        if (Controller.GetGameType() == Constants.GameType.kGameTypeAdventures)
        {
            for (int i = 0; i < enemyList.Count; i++)
            {
                if (enemyList[i].IsFree() && enemyList[i].Type == type)
                {
                    enemyToReturn = enemyList[i];
                    break;
                }
            }
        }
        else
        {
            // Retries with a different type until a free instance is found, GetEnemyTypeToAdd
            // gives up and returns kEnemyNone, or no instance of any type is free.
            do
            {
                // A kEnemyNone from the first roll skips the scan and goes straight to a re-roll.
                if (type != Constants.EnemyType.kEnemyNone)
                {
                    for (int i = 0; i < enemyList.Count; i++)
                    {
                        if (enemyList[i].IsFree() && enemyList[i].Type == type)
                        {
                            enemyToReturn = enemyList[i];
                            break;
                        }
                    }
                }


                if (enemyToReturn != null)
                {
                    shouldContinue = false;
                }
                else
                {
                    // Passing the failed type makes GetEnemyTypeToAdd roll until the result
                    // differs, so the same type is not retried back to back.
                    type = GetEnemyTypeToAdd(type);

                    if (type == Constants.EnemyType.kEnemyNone)
                    {
                        enemyToReturn = null;
                        shouldContinue = false;
                    }
                }

            } while (shouldContinue && enemyList.Exists(enemy => enemy.IsFree()));
        }

        return enemyToReturn;
    }

    /// <summary>
    /// Rolls a weighted type, repeating while it equals oldType. The int Random.Range excludes its
    /// upper bound, so roll runs from 1 to maxEnemies. The bands are 1-6 seagull, 7-8 small croc,
    /// 9-13 duck, 14-16 stork, 17 big croc, 18-20 owl, 21 warthog, 22-24 eagle and 25 deer, and any
    /// roll above 25 stays seagull. For example, a roll of 12 gives a duck.
    /// </summary>
    private Constants.EnemyType GetEnemyTypeToAdd(Constants.EnemyType oldType)
    {
         // Adventures skip the roll, so oldType has no effect there.
         if(Controller.GetGameType() == Constants.GameType.kGameTypeAdventures)
         {
             return adventuresEnemy;
         }

        Constants.EnemyType type = Constants.EnemyType.kEnemyNone;
        float timeCounter = 0.0f;

        do
        {
            int roll = Random.Range(0, maxEnemies) + 1;
            type = Constants.EnemyType.kEnemySeaGull;

            // Each later branch also tests a lower bound, but a roll equal to that bound was
            // already taken by the previous branch, so the bands do not overlap.
            if (roll <= 6)
            {
                type = Constants.EnemyType.kEnemySeaGull;
            }
            else if (roll <= 8 && roll >= 6)
            {
                type = Constants.EnemyType.kEnemySmallCroc;
            }
            else if (roll <= 13 && roll >= 8)
            {
                type = Constants.EnemyType.kEnemyDuck;
            }
            else if (roll <= 16 && roll >= 13)
            {
                type = Constants.EnemyType.kEnemyStork;
            }
            else if (roll <= 17 && roll >= 16)
            {
                type = Constants.EnemyType.kEnemyBigCroc;
            }
            else if (roll <= 20 && roll >= 17)
            {
                type = Constants.EnemyType.kEnemyOwl;
            }
            else if (roll <= 21 && roll >= 20)
            {
                type = Constants.EnemyType.kEnemyWarthog;
            }
            else if (roll <= 24 && roll >= 21)
            {
                type = Constants.EnemyType.kEnemyEagle;
            }
            else if (roll <= 25 && roll >= 24)
            {
                type = Constants.EnemyType.kEnemyDeer;
            }


            // Time.deltaTime is constant within one frame, so this caps the loop by pass count. At
            // 0.016 s per frame it gives up on the sixteenth pass (16 × 0.016 = 0.256 > 0.24) and
            // returns kEnemyNone.
            timeCounter += Time.deltaTime;
            if (timeCounter > 0.24f)
            {
                type = Constants.EnemyType.kEnemyNone;
                break;
            }

        } while (type == oldType);

        return type;
    }

    /// <summary>
    /// Target of InvokeRepeating in Init; places a wave of non-initial enemies.
    /// </summary>
    private void PlaceRegularEnemies()
    {
        PlaceEnemies(false);
    }

    /// <summary>
    /// Places enemies only while totalEnemies is below maxEnemies. With no explicit count and more
    /// than 5 slots left, Random.Range(2, 5) gives 2 to 4, so toAdd is 3 to 5. With 5 or fewer
    /// slots left it is 1, and otherwise it is maxEnemiesToPlace. For example, 20 slots left and a
    /// draw of 3 place four enemies: behind, left, right and at an offset right spot.
    /// </summary>
    private void PlaceEnemies(bool areInitialOnes, int maxEnemiesToPlace = -1)
    {
        if (totalEnemies < maxEnemies)
        {
            int toAdd = 0;
            int left = maxEnemies - totalEnemies;
            if (maxEnemiesToPlace == -1 && left > 5)
            {
                toAdd = Random.Range(2, 5) + 1;
            }
            else if (left <= 5)
            {
                toAdd = 1;
            }
            else
            {
                toAdd = maxEnemiesToPlace;
            }

            // Slots 0 to 4 get fixed local directions. Slots 0 to 2 have no extra offset, while
            // slots 3 and 4 reuse right and left with a random world offset whose z is negated
            // and, for slot 4, whose x is also negated. Any slot past 4 keeps a zero direction and
            // a zero offset.
            Vector3[] otherPlacements = new Vector3[toAdd];
            Vector2[] otherPlacementValues = new Vector2[toAdd];

            otherPlacements[0] = Vector3.back;
            otherPlacementValues[0] = Vector2.zero;

            if (toAdd > 1)
            {
                otherPlacements[1] = Vector3.left;
                otherPlacementValues[1] = Vector2.zero;
            }

            if (toAdd > 2)
            {
                otherPlacements[2] = Vector3.right;
                otherPlacementValues[2] = Vector2.zero;
            }

            if (toAdd > 3)
            {
                otherPlacements[3] = Vector3.right;
                Vector2 tempVal = GetXAndZRandomAddValues(areInitialOnes);
                otherPlacementValues[3] = new Vector2(tempVal.x, -tempVal.y);
            }

            if (toAdd > 4)
            {
                otherPlacements[4] = Vector3.left;
                Vector2 tempVal = GetXAndZRandomAddValues(areInitialOnes);
                otherPlacementValues[4] = new Vector2(-tempVal.x, -tempVal.y);
            }

            for (int i = 0; i < toAdd; i++)
            {
                // Battles place pooled instances in list order, so index i must exist in
                // enemyList; other modes let AddEnemy pick a free instance.
                if (Controller.GetGameType() == Constants.GameType.kGameTypeBattles)
                {
                    AddEnemy(otherPlacements[i], areInitialOnes, otherPlacementValues[i], enemyList[i]);
                }
                else
                {
                    AddEnemy(otherPlacements[i], areInitialOnes, otherPlacementValues[i], null);
                }
            }
        }
    }

    /// <summary>
    /// Adds 10 to 29 to placementDifference, and initial placement subtracts another 10 to 29. With
    /// placementDifference 50, regular waves land 60 to 79 away and initial ones 31 to 69.
    /// </summary>
    private float GetAddValue(bool areInitialOnes)
    {
        float addValue = placementDifference;
        addValue += Random.Range(10, 30);

        if (areInitialOnes)
        {
            addValue -= Random.Range(10, 30);
        }

        return addValue;
    }

    /// <summary>
    /// Gives world x and z offsets of 30 to 69 each; initial placement subtracts 30 to 49, giving
    /// -19 to 39.
    /// </summary>
    private Vector2 GetXAndZRandomAddValues(bool areInitialOnes)
    {
        int xRandValue = Random.Range(30, 70);
        int zRandValue = Random.Range(30, 70);

        if (areInitialOnes)
        {
            xRandValue -= Random.Range(30, 50);
            zRandValue -= Random.Range(30, 50);
        }

        return new Vector2(xRandValue, zRandValue);
    }

    /// <summary>
    /// Uses the given instance or, when null, asks GetEnemyToAdd; if none is free, nothing is
    /// placed and totalEnemies is unchanged.
    /// </summary>
    private void AddEnemy(Vector3 dir, bool areInitialOnes, Vector2 addVector, KTEnemy enemy)
    {
        if (enemy == null)
        {
            enemy = GetEnemyToAdd();
        }

        if (enemy != null)
        {
            // TransformPoint on the player's first child turns direction times distance into a
            // world point, so back means behind that child's facing.
            Vector3 pos = GameController.SharedController().player.transform.GetChild(0).TransformPoint(dir * GetAddValue(areInitialOnes));
            pos.x += addVector.x;
            pos.z += addVector.y;
            // Height follows the player but never drops below 12.75.
            pos.y = GameController.SharedController().player.transform.position.y;

            if (pos.y < 12.75f)
            {
                pos.y = 12.75f;
            }

            enemy.transform.position = pos;
            enemy.gameObject.SetActive(true);
            enemy.Init();
            // Counted only after activation; ReduceEnemies undoes this.
            totalEnemies++;

            // Battle enemies are provoked when able and marked not safe as soon as they appear.
            if (Controller.GetGameType() == Constants.GameType.kGameTypeBattles)
            {
                if (enemy.CanProvoke())
                {
                    enemy.Provoked();
                }

                enemy.IsSafe = false;
            }
        }
    }

    /// <summary>
    /// Picks a side from a roll of 0 to 14 (0-4 behind, 5-9 left, 10-14 right) and builds four
    /// nearly parallel directions spread by gap. Distance is a regular GetAddValue plus 30, applied
    /// through the player's own transform. One shared random x/z offset is added to every point,
    /// which keeps the group together.
    /// </summary>
    private void AddSpecialEnemy(Constants.ExtraType extra, int extraCount, Constants.EnemyType parentType)
    {
        int index = 0;
        KTEnemy extraItem = null;
        bool shouldAddFifthExtra = false;
        int randInt = Random.Range(0, 15);
        Vector3 dir1 = Vector3.zero;
        Vector3 dir2 = Vector3.zero;
        Vector3 dir3 = Vector3.zero;
        Vector3 dir4 = Vector3.zero;
        float gap = 0.04f;

        if (randInt < 5)
        {
            dir1 = new Vector3(-gap, 0.0f, -1.0f);
            dir2 = new Vector3(0.0f, 0.0f, -1.0f);
            dir3 = new Vector3(gap, 0.0f, -1.0f);
            dir4 = new Vector3(gap * 1.5f, 0.0f, -1.0f);
        }
        else if (randInt < 10)
        {
            dir1 = new Vector3(-1.0f, 0.0f, -gap);
            dir2 = new Vector3(-1.0f, 0.0f, 0.0f);
            dir3 = new Vector3(-1.0f, 0.0f, gap);
            dir4 = new Vector3(-1.0f, 0.0f, gap * 1.5f);
        }
        else if (randInt < 15)
        {
            dir1 = new Vector3(1.0f, 0.0f, -gap);
            dir2 = new Vector3(1.0f, 0.0f, 0.0f);
            dir3 = new Vector3(1.0f, 0.0f, gap);
            dir4 = new Vector3(1.0f, 0.0f, gap * 1.5f);
        }

        float newAddVal = GetAddValue(false);
        newAddVal += 30.0f;
        Vector2 tempVal = GetXAndZRandomAddValues(false);

        Vector3 pos1 = GameController.SharedController().player.transform.TransformPoint(dir1 * newAddVal);
        Vector3 pos2 = GameController.SharedController().player.transform.TransformPoint(dir2 * newAddVal);
        Vector3 pos3 = GameController.SharedController().player.transform.TransformPoint(dir3 * newAddVal);
        Vector3 pos4 = GameController.SharedController().player.transform.TransformPoint(dir4 * newAddVal);

        pos1.x += tempVal.x;
        pos1.z += tempVal.y;

        pos2.x += tempVal.x;
        pos2.z += tempVal.y;

        pos3.x += tempVal.x;
        pos3.z += tempVal.y;

        pos4.x += tempVal.x;
        pos4.z += tempVal.y;

        // Each special instance is newly instantiated and added to enemyList rather than taken
        // from the pool.
        AddSpecialEnemy(enemies[index], pos1);
        AddSpecialEnemy(extraItem, pos2);
        AddSpecialEnemy(enemies[index], pos3);

        if (shouldAddFifthExtra)
        {
            AddSpecialEnemy(enemies[index], pos4);
        }
    }

    /// <summary>
    /// Unlike GenerateEnemies, this activates and initializes the instance at once, and it leaves
    /// totalEnemies unchanged.
    /// </summary>
    private void AddSpecialEnemy(KTEnemy prefab, Vector3 pos)
    {
        KTEnemy obj = Instantiate(prefab) as KTEnemy;
        obj.Reset();
        obj.transform.position = pos;
        obj.gameObject.SetActive(true);

        enemyList.Add(obj);
        obj.transform.parent = enemyPool;
        obj.Init();
    }

    /// <summary>
    /// Resets the counters and the list, so instances from an earlier pool are no longer tracked.
    /// Normal and adventure games place an initial batch and then a wave every 10 seconds; battles
    /// place once.
    /// </summary>
    public void Init(Constants.ExtraType extra, int extraCount, Constants.EnemyType parentType, int maxCount)
    {
        enemyPool.parent = transform.root.parent;
        maxEnemies = maxSeagull + maxSmallCroc + maxDuck + maxStork + maxBigCroc + maxOwl + maxWarthog + maxEagle + maxDeer;
        totalEnemies = 0;
        enemyList = new List<KTEnemy>();

        if (Controller.GetGameType() != Constants.GameType.kGameTypeBattles)
        {
            int repeatVal = 10;

            if (Controller.GetGameType() == Constants.GameType.kGameTypeNormal)
            {
                GenerateAllEnemies();
                PlaceEnemies(true);
            }
            else
            {
                // Adventures size both the pool and the cap by maxCount and spawn only parentType.
                maxEnemies = maxCount;
                adventuresEnemy = parentType;
                int enemyIndex = 0;

                // Maps the type to its prefab index; an unlisted type leaves index 0.
                switch (parentType)
                {
                    case Constants.EnemyType.kEnemySeaGull:
                        enemyIndex = 0;
                        break;

                    case Constants.EnemyType.kEnemySmallCroc:
                        enemyIndex = 1;
                        break;

                    case Constants.EnemyType.kEnemyDuck:
                        enemyIndex = 2;
                        break;

                    case Constants.EnemyType.kEnemyStork:
                        enemyIndex = 3;
                        break;

                    case Constants.EnemyType.kEnemyBigCroc:
                        enemyIndex = 4;
                        break;

                    case Constants.EnemyType.kEnemyOwl:
                        enemyIndex = 5;
                        break;

                    case Constants.EnemyType.kEnemyWarthog:
                        enemyIndex = 6;
                        break;

                    case Constants.EnemyType.kEnemyEagle:
                        enemyIndex = 7;
                        break;

                    case Constants.EnemyType.kEnemyDeer:
                        enemyIndex = 8;
                        break;
                }

                GenerateEnemies(enemyIndex, maxEnemies);
                PlaceEnemies(true, 3);
            }

            InvokeRepeating("PlaceRegularEnemies", repeatVal, repeatVal);
        }
        else
        {
            // Battles spawn closer to the player and pool exactly battleEnemyCount instances of
            // one type; seagull and unlisted types use index 0.
            placementDifference -= 20.0f;
            Constants.EnemyType battleType = Controller.GetBattleType();
            
            int enemyIndex = 0;

            switch (battleType)
            {
                case Constants.EnemyType.kEnemySeaGull:
                    break;

                case Constants.EnemyType.kEnemyDuck:
                    enemyIndex = 2;
                    break;

                case Constants.EnemyType.kEnemyBigCroc:
                    enemyIndex = 4;
                    break;

                case Constants.EnemyType.kEnemyOwl:
                    enemyIndex = 5;
                    break;

                case Constants.EnemyType.kEnemyEagle:
                    enemyIndex = 7;
                    break;

                case Constants.EnemyType.kEnemyStork:
                    enemyIndex = 3;
                    break;

                case Constants.EnemyType.kEnemyDeer:
                    enemyIndex = 8;
                    break;
            }

            GenerateEnemies(enemyIndex, Controller.battleEnemyCount);
            // PlaceEnemies walks enemyList by index, and here the list holds only these instances.
            PlaceEnemies(true, Controller.battleEnemyCount);
        }
    }

    /// <summary>
    /// Pooled enemies (extra kExtraNone) are reset for reuse, and special ones are removed from
    /// enemyList and destroyed; totalEnemies drops in both cases.
    /// </summary>
    public void ReduceEnemies(KTEnemy enemy)
    {
        totalEnemies--;

        if (enemy.extra == Constants.ExtraType.kExtraNone)
        {
            enemy.Reset();
        }
        else
        {
            if (enemyList.Contains(enemy))
            {
                enemyList.Remove(enemy);
                Destroy(enemy.gameObject);
            }
        }
    }

    /// <summary>
    /// GameController calls this at game over to stop the repeating placement.
    /// </summary>
    public void StopGeneration()
    {
        CancelInvoke();
    }
}
