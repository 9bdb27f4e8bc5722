using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the balls: a press above the ball line aims, the release fires them one after another
/// from the drop point, and when the last has landed the round ends.
/// </summary>
public class ShootGun : MonoBehaviour
{
    public int ballNum;
    public bool isShooting;
    public bool isUpPress;

    readonly List<RigdiBall> balls = new List<RigdiBall>();
    GameObject ballPrefab;
    GameObject aim;
    Vector2 aimDir;
    bool allFired;

    void Awake()
    {
        ballPrefab = Resources.Load<GameObject>("Prefab/Ball");
        aim = new GameObject("Aim");
        aim.AddComponent<SpriteRenderer>();
        aim.transform.SetParent(transform, false);
        aim.SetActive(false);
        InputManager.OnPress += OnPress;
        InputManager.OnUnPress += OnUnPress;
    }

    void OnPress(Vector3 pos)
    {
        if (isShooting || balls.Count == 0 || pos.y <= 0.9f) return;
        aimDir = new Vector2(pos.x - mGameData.dropPoint.x, pos.y - 0.75f);
        aim.transform.position = new Vector3(pos.x, pos.y, 0f);
        aim.SetActive(true);
        isUpPress = true;
    }

    void OnUnPress()
    {
        if (!isUpPress || isShooting) return;
        isUpPress = false;
        HideAim();
        StartCoroutine(Fire(aimDir));
    }

    IEnumerator Fire(Vector2 dir)
    {
        isShooting = true;
        allFired = false;
        mGameData.hasDropPoint = true;
        mGameData.BallNum = balls.Count;
        List<RigdiBall> round = new List<RigdiBall>(balls);
        for (int i = 0; i < round.Count; i++)
        {
            round[i].SetDirectionVec2(dir);
            round[i].Moving();
            GameController._instance.mapRoot.BattlePanel().ShowBallCount(mGameData.dropPoint, round.Count - i - 1, round.Count - i - 1 > 0);
            yield return new WaitForSeconds(0.08f);
        }
        allFired = true;
    }

    void Update()
    {
        if (isShooting && allFired && mGameData.BallNum <= 0)
        {
            StopShooting();
            GameController._instance.mapRoot.BattlePanel().ShowBallCount(mGameData.dropPoint, ballNum, true);
            GameController._instance.mapRoot.RoundEnd();
        }
    }

    public void HideAim()
    {
        aim.SetActive(false);
    }

    /// <summary>The round ends where it is: every ball joins the others at the drop point.</summary>
    public void StopShooting()
    {
        StopAllCoroutines();
        isShooting = false;
        isUpPress = false;
        foreach (RigdiBall ball in balls)
        {
            ball.StopMoving();
            ball.transform.position = new Vector3(mGameData.dropPoint.x, 0.75f, 0f);
        }
    }

    /// <summary>A new run: n balls wait at the middle of the ball line.</summary>
    public void InitBallList(int n)
    {
        StopShooting();
        foreach (RigdiBall ball in balls) Destroy(ball.gameObject);
        balls.Clear();
        ballNum = 0;
        mGameData.dropPoint = new Vector2(transform.position.x, 0.75f);
        for (int i = 0; i < n; i++) AddBall2List();
        GameController._instance.mapRoot.BattlePanel().ShowBallCount(mGameData.dropPoint, ballNum, true);
    }

    /// <summary>One more ball, at the drop point; while a round runs it counts as one still to land.</summary>
    public void AddBall2List()
    {
        RigdiBall ball = (Instantiate(ballPrefab, Vector3.zero, Quaternion.identity) as GameObject).GetComponent<RigdiBall>();
        ball.transform.SetParent(transform, false);
        ball.transform.localScale = Vector3.one * 0.2f;
        ball.transform.position = new Vector3(mGameData.dropPoint.x, 0.75f, 0f);
        ball._CircleTrigger.isTrigger = true;
        ball.StopMoving();
        balls.Add(ball);
        ballNum++;
        if (isShooting) mGameData.BallNum++;
    }

    public void DropNewBall(Vector3 position)
    {
        RigdiBall ball = balls[balls.Count - 1];
        ball.transform.position = position;
        ball.Moving();
        ball.SetMove2placement(true);
    }
}
