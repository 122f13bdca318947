using System.Collections.Generic;

/// <summary>
/// 타워 카드의 홀더입니다. 보유할 수 있는 개수는 2개.
/// </summary>
public struct TowerCardHolder {
	
	private List<TowerCard> _cardList;
	
	/// <summary>
	/// Cards are added only when fewer than 3 are passed; otherwise the list stays empty.
	/// </summary>
	public TowerCardHolder( params TowerCard[] args ){
		_cardList = new  List<TowerCard>();
		
		if( args.Length < 3 ){
			foreach( var card in args ){
				_cardList.Add( card );
			}
		}
	}
	
}
