/*
 * Pool of spark objects. Init pre-creates twenty inactive sparks and publishes the static instance
 * that GetSpark requires, and each spark's KillMeAction returns it to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class SparkObjectPool : MonoBehaviour
{
	private static SparkObjectPool instance;

	[SerializeField]
	private Transform sparkParent;
	[SerializeField]
	private GameObject sparkPrefab;

	private readonly List<Spark> poolSparks = new List<Spark>();
	private readonly List<Spark> activeSparks = new List<Spark>();

	public void Init()
	{
		for (int i = 0; i < 20; i++)
		{
			CreateSpark();
		}

		instance = this;
	}

	private void CreateSpark()
	{
		Spark spark= Instantiate(sparkPrefab, sparkParent).GetComponent<Spark>();
		spark.Init();
		spark.gameObject.SetActive(false);
		spark.KillMeAction = KillSpark;
		poolSparks.Add(spark);
	}

	public static Spark GetSpark()
	{
		// The pool grows by one when empty and hands out the most recently returned spark first,
		// scaled randomly between 1 and 1.5.
		if (instance.poolSparks.Count == 0)
		{
			instance.CreateSpark();
		}

		var spark = instance.poolSparks[instance.poolSparks.Count - 1];
		instance.poolSparks.RemoveAt(instance.poolSparks.Count - 1);

		spark.gameObject.SetActive(true);
		instance.activeSparks.Add(spark);

		spark.transform.localScale = Vector3.one * Random.Range(1.0f, 1.5f);

		return spark;
	}

	void KillSpark(Spark spark)
	{
		spark.gameObject.SetActive(false);
		// activeSparks only records which sparks are currently handed out.
		activeSparks.Remove(spark);
		poolSparks.Add(spark);
	}
}
