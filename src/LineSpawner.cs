/*
 * Builds grid rows on demand: when a "Creator"-tagged collider enters this trigger, it is
 * destroyed and LevelGenerator creates the row stored in its Obstacle.j.
 */
using UnityEngine;
using DG.Tweening;

public class LineSpawner : MonoBehaviour {
    public LevelGenerator levelGenerator;

    void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject == null) {
            return;
        }
        
        if(other.gameObject.CompareTag("Creator")) {
            DestroyObject(other.gameObject);
            levelGenerator.CreateObstaclesOnALine(other.GetComponent<Obstacle>().j);
        }
    }
}
