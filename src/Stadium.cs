/*
 * Background life for the stadium: two endless coroutines spawn clouds and flocks of birds at
 * random intervals. Each spawned object gets its own coroutine that moves it every frame and
 * destroys it once it passes its end line. Clouds drift left and birds fly diagonally up and to
 * the right.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Stadium : MonoBehaviour
{
    public GameObject CloudPrefab;
    public List<Sprite> CloudImages;
    public RangeInfo CloudSpeed;
    public RangeInfo CloudY;
    public RangeInfo CloudGen;
    public float CloudStartX;
    public float CloudEndX;

    public GameObject BirdPrefab;
    public RangeInfo BirdGen;
    public RangeInfo BirdSpeed;
    public RangeInfo BirdStartX;
    public RangeInfo BirdStartX2;
    public RangeInfo BirdGroup;
    public float BirdStartY;
    public float BirdEndY;

    private void Start()
    {
        StartCoroutine(this.CloudRoutine());
        StartCoroutine(this.BirdRoutine());
    }

    private IEnumerator CloudRoutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(this.CloudGen.RandomFloat());

            var obj = GameObject.Instantiate(this.CloudPrefab);
            obj.GetComponent<SpriteRenderer>().sprite = (this.CloudImages.RandomSelect(new UnityRandom()));
            obj.transform.SetParent(this.transform, false);
            // Every cloud starts at the same x; only y is random, and it is a whole number from
            // CloudY.
            obj.transform.localPosition = new Vector2(this.CloudStartX, this.CloudY.RandomInt());

            StartCoroutine(this.CloudMove(obj.transform, this.CloudSpeed.RandomFloat()));
        }
    }

    private IEnumerator CloudMove(Transform cloud, float speed)
    {
        // Moves left at a constant speed per second; the cloud is destroyed once x is at or below
        // CloudEndX.
        while (cloud.localPosition.x > this.CloudEndX)
        {
            cloud.Translate(-speed * Time.deltaTime, 0, 0);
            yield return null;
        }
        Destroy(cloud.gameObject);
    }

    
    private IEnumerator BirdRoutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(this.BirdGen.RandomFloat());
            
            var birds = this.CreateBirds();
            // One speed is drawn per flock, so its birds keep the same spacing while they fly.
            var speed = this.BirdSpeed.RandomFloat();
            foreach (var b in birds)
            {
                StartCoroutine(this.BirdMove(b.transform, speed));
            }
        }
    }

    private List<GameObject> CreateBirds()
    {
        var birds = new List<GameObject>();
        var count = this.BirdGroup.RandomInt();
        // The flock centre comes from one of the two x ranges with even odds, at the fixed
        // BirdStartY.
        var center = new Vector2((UnityEngine.Random.Range(0, 2) == 0 ? this.BirdStartX.RandomInt() : this.BirdStartX2.RandomInt()), this.BirdStartY);
        for (int i = 0; i < count; i++)
        {
            var obj = GameObject.Instantiate(this.BirdPrefab);
            obj.transform.SetParent(this.transform, false);
            var offset = new Vector2(UnityEngine.Random.Range(-20.0f, 20.0f), UnityEngine.Random.Range(-20.0f, 20.0f));
            // Each offset lies within ±20 on both axes and is redrawn until it is more than 10
            // units from every bird already placed in the flock.
            while (birds.Any(b => Vector2.Distance((Vector2)b.transform.localPosition, center + offset) <= 10))
            {
                offset = new Vector2(UnityEngine.Random.Range(-20.0f, 20.0f), UnityEngine.Random.Range(-20.0f, 20.0f));
            }
            obj.transform.localPosition = center + offset;
            birds.Add(obj);
        }
        return birds;
    }

    private IEnumerator BirdMove(Transform bird, float speed)
    {
        // The normalized (1,1) direction splits the speed evenly between x and y; a speed of 100
        // moves about 70.7 units per second on each axis.
        var dir = new Vector2(1, 1);
        dir.Normalize();
        while (bird.transform.localPosition.y < this.BirdEndY)
        {
            bird.Translate(speed * dir.x * Time.deltaTime, speed * dir.y * Time.deltaTime, 0);
            yield return null;
        }
        Destroy(bird.gameObject);
    }


}
