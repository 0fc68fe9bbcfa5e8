/*
 * Draws the tiles of a path as particles. SetPath fills a particle buffer. LateUpdate emits that
 * many particles, sets them from the buffer and resets the count, so all paths set in one frame
 * show together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class PathVisualizer : CommonBehaviour
{
    public float timeToLive;
    public float particleSize;
    private ParticleSystem.Particle[] particles;
    private int count;
    public PathVisualizer()
    {
        timeToLive = 4.0f;
        particleSize = 1.7f;
    }

    public virtual void Awake()
    {
        // The buffer is sized to maxParticles at Awake; tiles beyond that are dropped.
        particles = new ParticleSystem.Particle[particleSystem.maxParticles];
    }

    public virtual void SetPath(IEnumerable<Tile> path, float t)
    {
        bool isSet = false;
        foreach (Tile tile in path)
        {
            // count carries over between SetPath calls in the same frame, so each call appends
            // after the last.
            if (count < particles.Length)
            {
                particles[count].startLifetime = timeToLive;
                // Each particle gets t as remaining lifetime, out of timeToLive.
                particles[count].lifetime = t;
                particles[count].position = tile.transform.position;
                particles[count].color = Color.white;
                particles[count].size = particleSize;
                ++count;
                isSet = true;
            }
            else {
                break;
            }
        }
		
		// The last particle is made to end a second early, but not below 0.1: t = 3 gives 2, t =
		// 0.5 gives 0.1.
		if (isSet)
			particles[count-1].lifetime = Mathf.Max(0.1f, t - 1);
    }

    public virtual void LateUpdate()
    {
        particleSystem.Emit(count);
        particleSystem.SetParticles(particles, count);
        count = 0;
    }
}
