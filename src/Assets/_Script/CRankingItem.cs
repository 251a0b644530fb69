/*
 * One leaderboard row: UpdateRankItem writes the rank, the name and the score
 * (thousands-separated, no decimals), then styles the row by rank.
 */
using UnityEngine;

public class CRankingItem : MonoBehaviour {
	public UILabel RankText;
	public UILabel playerNameTxt;
	public UILabel scoreTxt;
	
	
	
	void Start () {
	
	}
	
	void Update () {
	}

	public void UpdateRankItem(int _rank, string _name, decimal _score)
	{

		SetRankText(_rank);
		SetTxtStyle(_rank);
		SetPlayerName(_name);
		SetScore(_score);
	}
	
	
	void SetPlayerName(string _name)
	{
		playerNameTxt.text = _name;
	}
	
	void SetScore(decimal _score)
	{
		scoreTxt.text = _score.ToString("#,##0");
	}
	
	void SetRankText(int _rank)
	{
		RankText.text = _rank+"";
	}
	
	
	void SetTxtStyle(int _rank)
	{
	
		// Ranks 1 to 3 each get their own row and rank colours, with the rank font size shrinking
		// from 75 to 72 to 68; only rank 2 has a tinted score instead of a white one.
		if(_rank == 1)
		{
			gameObject.GetComponent<UISprite>().color = new Color(1,0.72f,0);
			scoreTxt.color =new Color(1,1,1);
			scoreTxt.effectColor = new Color(0,0,0);
			RankText.color =new Color(1,0.72f,0);
			RankText.fontSize = 75;
		}
		
		else if(_rank == 2)
		{
			gameObject.GetComponent<UISprite>().color = new Color(0.9f,0.9f,0.9f);
			scoreTxt.color = new Color(1,0.72f,0);
			scoreTxt.effectColor = new Color(0,0,0);
			RankText.color = new Color(0.9f,0.9f,0.9f);
			RankText.fontSize = 72;
		}
		
		else if(_rank == 3)
		{
			gameObject.GetComponent<UISprite>().color = new Color(1,0.5f,0);
			scoreTxt.color = new Color(1,1,1);
			scoreTxt.effectColor = new Color(0,0,0);
			RankText.color = new Color(1,0.5f,0);
			RankText.fontSize = 68;
		}
		
		else
		{
			
			// Every other rank, including 0 or negative values, gets a grey row, size 60, and dark
			// score text with a white effect colour instead of a black one.
			gameObject.GetComponent<UISprite>().color = new Color(0.6f,0.6f,0.6f);
			scoreTxt.color =new Color(0.2f,0.2f,0.2f);
			scoreTxt.effectColor = new Color(1,1,1);
			RankText.color =new Color(0.8f,0.8f,0.8f);
			RankText.fontSize = 60;
		}
	}
	
}
