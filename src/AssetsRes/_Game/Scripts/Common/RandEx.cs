/*
 * Gives reproducible random numbers from a seed. Each call reseeds Unity's global generator with
 * the next value of a System.Random built from that seed, then draws once, so the same seed and
 * call order give the same results.
 */
using System;

public class RandEx {

    private int mnSeed;
    private Random mSeedSpawn;

    public RandEx(int seed) {
        this.mnSeed = seed;
        this.mSeedSpawn = new Random(this.mnSeed);
    }

    public int GetSeed() {
        return this.mnSeed;
    }

    public float Value() {
        UnityEngine.Random.seed = this.mSeedSpawn.Next();
        return UnityEngine.Random.value;
    }

    public float Range(float min, float max) {
        UnityEngine.Random.seed = this.mSeedSpawn.Next();
        return UnityEngine.Random.Range(min, max);
    }

    public int Range(int min, int max) {
        UnityEngine.Random.seed = this.mSeedSpawn.Next();
        return UnityEngine.Random.Range(min, max);
    }
}
