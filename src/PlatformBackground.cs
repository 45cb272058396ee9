/*
 * One background segment of the scrolling level: nextPoint marks where the following segment goes,
 * needMoreBgObject is the trigger that requests it, and enemyPos holds candidate enemy spawn
 * points. A platform manager calls showIsFirst or showNotFirst right after instantiating a
 * segment, before its Start runs, so isFirstBg decides in Start whether the segment spawns
 * enemies.
 */
using UnityEngine;

public class PlatformBackground : MonoBehaviour {
    public Transform nextPoint;
    public GameObject needMoreBgObject;
    public Transform[] enemyPos;
    public bool isFirstBg;

    // Use this for initialization
    void Start() {
        // The starting segment gets no enemies.
        if (!isFirstBg) {
            initEnemies();
        }
        needMoreBgObject.SetActive(true);
    }

    public void showNotFirst() {
        if (!isFirstBg)
            return;
        isFirstBg = false;
        needMoreBgObject.SetActive(true);
    }

    public void showIsFirst() {
        if (isFirstBg)
            return;
        isFirstBg = true;
    }

    public void initEnemies() {
        if (Config.isTutorial)
            return;
        // Endless mode uses 4 enemies until the boss index reaches 2, then 3 + bossIndex, so index
        // 3 gives 6; campaign mode takes the count from the stage setting.
        int numOfEnemies = 4;

        if (Config.isCampaignMode()) {
            StageSetting stageSetting = GameManager.instance.getStageSetting();
            numOfEnemies = stageSetting.numberOfEnemiesPerPlatform;
        }
        else {
            int bossIndex = GameManager.instance.getBossIndex();
            if (bossIndex >= 2)
                numOfEnemies = 3 + bossIndex;
        }
        // The clamp keeps getEnemyPosList from asking for more points than exist.
        if (numOfEnemies > enemyPos.Length) numOfEnemies = enemyPos.Length;
        Vector3[] posList = getEnemyPosList(numOfEnemies);

        int length = posList.Length;
        for (int i = 0; i < length; i++) {
            EnemyManager.instance.initEnemy(posList[i], this.gameObject);
        }
    }

    public Transform getNextPoint() {
        return nextPoint;
    }

    public Vector3[] getEnemyPosList(int numOfPos = 1) {
        Vector3[] resVector = new Vector3[numOfPos];

        int length = enemyPos.Length;
        int randomNumber = 0;

        // Shuffles enemyPos in place by swapping each slot with a random one, then takes the first
        // numOfPos points, so the chosen points are distinct; the new order stays in the field.
        for (int i = 0; i < length; i++) {
            randomNumber = Random.Range(0, length);
            Transform temp = enemyPos[i];
            enemyPos[i] = enemyPos[randomNumber];
            enemyPos[randomNumber] = temp;
        }

        for (int i = 0; i < numOfPos; i++) {
            resVector[i] = enemyPos[i].position;
        }
        return resVector;
    }
}
