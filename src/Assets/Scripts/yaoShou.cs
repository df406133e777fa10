/*
 * Wanders a beast diagonally inside ±400 local units, reversing at each edge, and can start a
 * fight with it. Start picks the diagonal, Update moves it only every interval frames, and the
 * button handlers toggle the fight button and begin the fight.
 */
using System;
using UnityEngine;

public class YaoShou : MonoBehaviour {
    private int vx = 1;
    private int vy = 1;
    private int n = 1;
    public GameObject FightButton;
    public float speed;//速度,像素/s
    public int interval;
    // Start is called before the first frame update
    void Start() {
        // The int Range excludes 9, so 1–8 gives each diagonal two values and equal odds.
        int num = UnityEngine.Random.Range(1, 9);
        if (num <= 2) {
            vx = 1;
            vy = 1;
        } else if (num <= 4) {
            vx = -1;
            vy = 1;
        } else if (num <= 6) {
            vx = -1;
            vy = -1;
        } else if (num <= 8) {
            vx = 1;
            vy = -1;
        }
    }

    // Update is called once per frame
    void Update() {
        Movement();
    }
    void Movement() {
        ++n;
        // With interval 3, n goes 2, 3 (move, reset), 1, 2, 3: one step per three frames, each
        // scaled by only one frame's deltaTime.
        if (n < interval) {
            return;
        } else {
            n = 0;
        }
        if (transform.localPosition.x > 400) {
            vx = -1;
        } else if (transform.localPosition.x < -400) {
            vx = 1;
        }
        if (transform.localPosition.y > 400) {
            vy = -1;
        } else if (transform.localPosition.y < -400) {
            vy = 1;
        }
        transform.localPosition = new Vector3(transform.localPosition.x + speed * vx * Time.deltaTime, transform.localPosition.y + speed * Time.deltaTime * vy, 0);
    }
    public void ShowFightButton() {
        FightButton.SetActive(!FightButton.activeSelf);
    }
    public void FightWithYaoShou(int i) {
        PersonController.instance.ShowFightPanel();
        FightController.instance.BeginFight(EnemyData.GetInstance().YaoShouArr[i], true);
    }
}
