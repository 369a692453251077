/*
 * A map tile. Clicking it starts path finding through MoveManager and shows a tip for its
 * ItemType. Entering its trigger reports the tile's x and y as the current position. An optional
 * attached model can be shown, hidden, replaced or destroyed, and Informtion holds the tile's type
 * and coordinates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Item : MonoBehaviour
{
	public void ChangeType(ItemType ty)
	{
		this.Informtion.ItemType = ty;
	}

	public void ShowModel()
	{
		if (this.itemmodel != null)
		{
			this.itemmodel.SetActive(true);
			try
			{
				// If the model has no Monster component, GetComponent returns null and the
				// resulting exception is swallowed, so plain models still appear.
				this.itemmodel.GetComponent<Monster>().Initialization(0);
			}
			catch (Exception)
			{
			}
		}
	}

	public void Hide()
	{
		if (this.itemmodel != null)
		{
			this.itemmodel.SetActive(false);
			Destroy(this.itemmodel);
		}
	}

	/// <summary>
	/// Unlike Hide and ClearMonster, this only deactivates the model after 0.4 s and keeps the
	/// reference, so ShowModel can activate it again.
	/// </summary>
	public IEnumerator HideModel()
	{
		yield return new WaitForSeconds(0.4f);
		if (this.itemmodel != null)
		{
			this.itemmodel.SetActive(false);
		}
	}

	public void ClearMonster()
	{
		if (this.itemmodel != null)
		{
			Destroy(this.itemmodel);
		}
	}

	/// <summary>
	/// Any previous model is destroyed before the new one is stored, so each tile holds at most one
	/// model.
	/// </summary>
	public void SetModel(GameObject gb)
	{
		if (this.itemmodel != null)
		{
			Destroy(this.itemmodel);
		}
		this.itemmodel = null;
		this.itemmodel = gb;
	}

	public ItemInformation GetInformation()
	{
		return this.Informtion;
	}

	private void OnMouseDown()
	{
		// Path finding runs for every type except Wall, and only while MoveManager allows
		// movement. The tip checks below run in every case.
		if (MoveManager.getInstance().IsCanMove() && this.Informtion.ItemType != ItemType.Wall)
		{
			MoveManager.getInstance().FindingPath(this);
		}
		if (this.Informtion.ItemType == ItemType.BOSS)
		{
			ItemManager.getInstance().ChangeTips("传送结界，击败Boss传送下一层");
		}
		if (this.Informtion.ItemType == ItemType.Route)
		{
			ItemManager.getInstance().ChangeTips("普通道路");
		}
		if (this.Informtion.ItemType == ItemType.Wall)
		{
			ItemManager.getInstance().ChangeTips("结界，不可移动");
		}
		if (this.Informtion.ItemType == ItemType.Building)
		{
			ItemManager.getInstance().ChangeTips("城市，重要的补给场所");
		}
		if (this.Informtion.ItemType == ItemType.Trap)
		{
			ItemManager.getInstance().ChangeTips("机缘，随机事件");
		}
		if (this.Informtion.ItemType == ItemType.Monster)
		{
			ItemManager.getInstance().ChangeTips("普通怪物，实力一般，奖励一般");
		}
		if (this.Informtion.ItemType == ItemType.Ruins)
		{
			ItemManager.getInstance().ChangeTips("上古遗迹，逆天机缘所在");
		}
		if (this.Informtion.ItemType == ItemType.Elite)
		{
			ItemManager.getInstance().ChangeTips("精英怪物，实力强劲，奖励丰富");
		}
	}

	private void OnTriggerEnter(Collider collider)
	{
		MoveManager.getInstance().SetPosition(this.Informtion.x, this.Informtion.y);
	}

	public ItemInformation Informtion = new ItemInformation();

	public Node item = new Node();

	private GameObject itemmodel;
}
