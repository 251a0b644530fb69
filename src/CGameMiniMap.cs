/*
 * Draws a 500-unit-wide horizontal minimap of the battlefield, with a frame for the camera view
 * and one pooled marker per tagged object. Init must run first, because it derives the world span
 * (stage length plus a margin on each side) and the world x of the screen's left edge. About ten
 * times a second, Update hides the previous markers, reads objects tagged Player, Monster and
 * Neutral, and picks a marker by object name or unit size. It maps world x onto minimap x and, for
 * units only, world y onto minimap y.
 */
using UnityEngine;
using System.Collections.Generic;

public class CGameMiniMap : MonoBehaviour {

	public Object basePrefab;
	public Object summonGatePrefab;
	public Object unitPrefab;
	public Object enemyUnitPrefab;
	public Object towerPrefab;
	public Object enemyTowerPrefab;
	public Object enemyBossPrefab;
	public Object towerNeutral;
	public UISprite screenObject;

	private float updateTime;
	private float add;
	private float left;
	private float totalWidth;

	private List<GameObject> objList = new List<GameObject>();
	
	void Start () {
		
	}
	
	public void Init () {
		Vector3 pos1 = Camera.main.ScreenToWorldPoint(new Vector3(0f, 0f, 0f));
		Vector3 pos2 = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
		Vector3 posHalf = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2, 0, 0));
		
		// The margin is the distance from the left screen edge to world x -6 and is counted at
		// both ends.
		add = Mathf.Abs(pos1.x - (-6f));
		// left is captured once here, so later camera moves shift the frame rather than the
		// markers' origin.
		left = pos1.x;
		// Each stage size step is 16 world units; e.g. size 5 with a margin of 4 gives 80 + 8 =
		// 88.
		totalWidth =  16 * CCommon.curStageData.stageSize + add * 2;
	}
	
	void Update () {
		updateTime += Time.smoothDeltaTime;
		
		// Redraws at most about every 0.1 s of smoothed frame time.
		if(updateTime < 0.1f)
			return;
		
		updateTime = 0;
		
		Vector3 pos1 = Camera.main.ScreenToWorldPoint(new Vector3(0f, 0f, 0f));
		Vector3 pos2 = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
		
		float center = (pos1.x + pos2.x) / 2.0f;
		float cameraWidth = pos2.x - pos1.x;
		
		// Frame width is the camera's share of the span, e.g. a 22-unit view over 88 units gives
		// 125.
		screenObject.width = (int)(cameraWidth / totalWidth * 500f);
		// Minimap x runs from -250 to 250: x = -250 + (worldX - left) / totalWidth * 500, so a
		// point 44 units right of left on an 88 span lands at 0.
		screenObject.transform.localPosition = new Vector3(-250 + ((center - left) / totalWidth * 500f), 0, 0);

		// 이미 생성된게임 친구들 끄기
		for(int i = 0 ; i < objList.Count ; i++) {
			// Markers from the previous pass are deactivated and dropped from the list before new
			// ones are taken from the pool.
			objList[i].SetActive(false);
		}
		
		objList.Clear();
		
		GameObject[] list;
		{
			list = CContainerUtil.FindGameObjectsWithTag ("Player");
			
			GameObject obj;
			
			for(int i = 0 ; i < list.Length ; i++) {
				// Gem
				if(list[i].name.Equals("GemStone(Clone)")) {
					obj = CObjectPool.instance.GetObject(basePrefab, Vector3.zero, Quaternion.identity);
					obj.transform.parent = this.gameObject.transform;
					obj.transform.localPosition = new Vector3(-250 + (list[i].transform.position.x - left) / totalWidth * 500f, 0, 0);
					obj.transform.localScale = new Vector3(1, 1, 1);
				}
				else if(list[i].name.Equals("PlayerTowerArcher(Clone)")|| list[i].name.Equals("PlayerTowerCannon(Clone)")
					|| list[i].name.Equals("NeutralTowerArcher(Clone)")|| list[i].name.Equals("NeutralTowerCannon(Clone)")) {
					// Neutral tower names also match here, so a neutral tower tagged Player gets
					// the player tower marker.
					obj = CObjectPool.instance.GetObject(towerPrefab, Vector3.zero, Quaternion.identity);
					obj.transform.parent = this.gameObject.transform;
					obj.transform.localPosition = new Vector3(-250 + (list[i].transform.position.x - left) / totalWidth * 500f, 0, 0);
					obj.transform.localScale = new Vector3(1, 1, 1);
				}
				else {
					obj = CObjectPool.instance.GetObject(unitPrefab, Vector3.zero, Quaternion.identity);
					obj.transform.parent = this.gameObject.transform;
					// Units also move vertically with world y scaled by 5, while bases and towers
					// stay on the center line.
					obj.transform.localPosition = new Vector3(-250 + (list[i].transform.position.x - left) / totalWidth * 500f, list[i].transform.position.y*5f, 0);
					obj.transform.localScale = new Vector3(1, 1, 1);
				}
				
				objList.Add(obj);
			}
		}
		
		{		
			list = CContainerUtil.FindGameObjectsWithTag ("Monster");
			
			GameObject obj = null;
			{
				for(int i = 0 ; i < list.Length ; i++) {	
					if(list[i].name.Equals("SummonGate(Clone)")) {
						obj = CObjectPool.instance.GetObject(summonGatePrefab, Vector3.zero, Quaternion.identity);
						obj.transform.parent = this.gameObject.transform;
						obj.transform.localPosition = new Vector3(-250 + (list[i].transform.position.x - left) / totalWidth * 500f, 0, 0);
						obj.transform.localScale = new Vector3(1, 1, 1);
					}
					else if(list[i].name.Equals("MonsterTowerArcher(Clone)")|| list[i].name.Equals("MonsterTowerCannon(Clone)")
						|| list[i].name.Equals("NeutralTowerArcher(Clone)")|| list[i].name.Equals("NeutralTowerCannon(Clone)")) {
						// A neutral tower tagged Monster likewise gets the enemy tower marker.
						obj = CObjectPool.instance.GetObject(enemyTowerPrefab, Vector3.zero, Quaternion.identity);
						obj.transform.parent = this.gameObject.transform;
						obj.transform.localPosition = new Vector3(-250 + (list[i].transform.position.x - left) / totalWidth * 500f, 0, 0);
						obj.transform.localScale = new Vector3(1, 1, 1);
					}
					else {
						// 타원 유닛인 경우 예외처리
						if(list[i].GetComponent<CUnit>().GetMulti() > 1.0f) {
							// A Monster-tagged object not matched by name must carry CUnit, and a
							// GetMulti above 1 selects the boss marker.
							obj = CObjectPool.instance.GetObject(enemyBossPrefab, Vector3.zero, Quaternion.identity);
						}
						else {
							obj = CObjectPool.instance.GetObject(enemyUnitPrefab, Vector3.zero, Quaternion.identity);
						}
						
						obj.transform.parent = this.gameObject.transform;
						obj.transform.localPosition = new Vector3(-250 + (list[i].transform.position.x - left) / totalWidth * 500f, list[i].transform.position.y*5f, 0);
						obj.transform.localScale = new Vector3(1, 1, 1);
					}
					
					objList.Add(obj);
				}
			}
			{
				list = CContainerUtil.FindGameObjectsWithTag ("Neutral");
				
				for(int i = 0 ; i < list.Length ; i++) {
					// Every Neutral-tagged object gets the neutral tower marker on the center
					// line, whatever its name.
					obj = CObjectPool.instance.GetObject(towerNeutral, Vector3.zero, Quaternion.identity);
					obj.transform.parent = this.gameObject.transform;
					obj.transform.localPosition = new Vector3(-250 + (list[i].transform.position.x - left) / totalWidth * 500f, 0, 0);
					obj.transform.localScale = new Vector3(1, 1, 1);
					objList.Add(obj);
				}
			}
		}
	}
}
