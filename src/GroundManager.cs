/*
 * Manages the tiles that boxes land on. Tiles holds the active tiles; each level up activates the
 * next inactive child tile, and SetGrounds activates the first amount + 6 children and rebuilds
 * the list. DropBox picks a random free tile and drops the next pooled Box there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class GroundManager : MonoBehaviour {

    public static GroundManager Instance;

    public List<Tile> Tiles;
    
    void Awake()
    {
        this.SetupCamera();
        // Each Awake replaces Instance, so the newest manager takes over.
        Instance = this;
    }

    void OnEnable() {
        LevelManager.OnLevelUp += LevelManager_OnLevelUp;
    }

    void OnDisable() {
        LevelManager.OnLevelUp -= LevelManager_OnLevelUp;
    }

    private void LevelManager_OnLevelUp(int currentLevel) {
        AddGround();
    }
    
    public Tile TileByNumber(int number) {
        // Gives null when no tile carries that number.
        return Tiles.FirstOrDefault(t => t.Number == number);
    }

    public bool CanDropBox() {
        return Tiles.Any(t => !t.IsOccupied);
    }

    public void DropBox(int tier = 0, bool mysteryBox = false)
    {
        if(CanDropBox()) {
            List<Tile> availableTiles = Tiles.Where(t => !t.IsOccupied).ToList();

            // Tier 0 means use the bought BetterCases level, so an explicit tier 0 cannot be asked
            // for once that level is above 0.
            if(tier == 0) {
                tier = GlobalManager.Instance.BetterCases;
            }

            // Integer Range excludes its upper bound: with 3 free tiles the index is 0 to 2.
            AbstractPool<Box>.Instance.Next().DropOn(availableTiles[UnityEngine.Random.Range(0, availableTiles.Count)], tier, mysteryBox);
        }
    }
    
    public void AddGround()
    {
        // Includes inactive children and throws when none is left inactive.
        Tile t = GetComponentsInChildren<Tile>(true).First(x => x.gameObject.activeSelf == false);
        t.gameObject.SetActive(true);
        Tiles.Add(t);
        SetupCamera();
        SfxManager.Instance.NewRankSound.Play();
    }

    public void SetGrounds(int amount) {
        // Counts in hierarchy order, so amount 2 activates the first 8 tiles; the list below then
        // keeps only active ones.
        IEnumerable<Tile> t = GetComponentsInChildren<Tile>(true).Take(amount + 6);
        foreach(var tile in t) {
            tile.gameObject.SetActive(true);
        }

        Tiles = GetComponentsInChildren<Tile>().ToList();
        SetupCamera();
    }

    void SetupCamera()
    {
    }
}
