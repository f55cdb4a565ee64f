/*
 * Caches this object's direct children named "Tree" in Awake. Once the farm manager exists, it
 * periodically shows each tree only when FarmManager.IsInScreen accepts the sum of this object's
 * and the tree's local x and y.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreePositionActiveController : MonoBehaviour {

	public class Tree {
		public GameObject GO;
		public Transform TF;
	}

	Transform TF;
	List<Tree> trees;
	float positionActiveCheckWait = 0.1f;

	public void Awake () {
		trees = new List<Tree> ();
		TF = transform;

		for(int i=0,max=TF.childCount;i<max;i++) {
			Transform tree = TF.GetChild(i);;
			if(tree.name != "Tree") continue;

			Tree newTree = new Tree();
			newTree.GO = tree.gameObject;
			newTree.TF = tree;
			trees.Add(newTree);
		}
	}

	void Start () {

	}
	
	void Update () {
		if(Layout_Farm.farmManager == null) return;

		positionActiveCheckWait -= Time.deltaTime;
		if(positionActiveCheckWait < 0) {
			// The first check comes after 0.1 s. After that, each wait is drawn anew between 0.2
			// and 0.25 s.
			positionActiveCheckWait = Random.Range(0.2f,0.25f);
			PositionActive();
		}

	}

	void PositionActive() {
		foreach(Tree tree in trees) {
			tree.GO.SetActive(FarmManager.IsInScreen(
				TF.localPosition.x + tree.TF.localPosition.x,
				TF.localPosition.y + tree.TF.localPosition.y,
				0.5f));
		}
	}


}
