/*
 * Contracts between systems: card setting, the shop lifecycle, damage, funnel corridor building
 * for paths, store and license results, and target selection.
 */
using System.Collections.Generic;
using UnityEngine;

public interface ICardArrayGetter
{
	void SetCards(CardBase[] cards);
}

public interface ICardShopController
{
	void Init();
	void Display();
	void Update();
	void Release();
}

public interface IDamageReceiver
{
	float ApplyDamage(DamageProperty dp);
}

public interface IFunnelGraph
{
	/// <summary>
	/// Returns nothing, so the caller's left and right lists carry the corridor; sIndex and eIndex
	/// choose the span of path to use.
	/// </summary>
	void BuildFunnelCorridor(Pathfinding.Node[] path, int sIndex, int eIndex, List<Vector3> left, List<Vector3> right);
	void AddPortal(Pathfinding.Node n1, Pathfinding.Node n2, List<Vector3> left, List<Vector3> right);
}

public interface IInAppCallback
{
	/// <summary>
	/// All five store callbacks share one parameter list, so a single handler shape covers every
	/// purchase outcome.
	/// </summary>
	void GET_ITEM_LIST(string pid, int quantity, string hubuid, string orderKey, object stateValue);
	void BUY_SUCCESS(string pid, int quantity, string hubuid, string orderKey, object stateValue);
	void BUY_FAILED(string pid, int quantity, string hubuid, string orderKey, object stateValue);
	void BUY_CANCELED(string pid, int quantity, string hubuid, string orderKey, object stateValue);
	void RESTORE_SUCCESS(string pid, int quantity, string hubuid, string orderKey, object stateValue);
}

public interface ILicenseCallback
{
	void AUTHORIZE_LICENSE_SUCCESS(object stateValue);
	void AUTHORIZE_LICENSE_FAILED(object stateValue);
}

public interface ISelectTargetCallback
{
	void TARGETING_SUCCESS(int target);
	void TARGETING_FAILED(int error);
}
