/*
 * Holds one tower's stats as public fields, filled column by column from a CSV loader, copied from
 * another template, or cloned. The getters scale raw stats into percentage-style values for
 * display or comparison. A static helper turns a tower ID into a localized name through a fixed
 * table of string indices. The read order in SetProperty fixes the CSV column layout this class
 * expects.
 */
using System.Collections.Generic;

/// <summary>
/// 타워 기본 정보
/// </summary>
public class CTowerTemplate: System.ICloneable
{
	#region Property

    /// <summary>
    /// 모델 ID
    /// </summary>
    public int m_ModelID;

    /// <summary>
    /// 오브젝트 검색할 모델 이름
    /// </summary>
    public string m_ModelName;
	
    /// <summary>
    /// 구입 비용
    /// </summary>
    public int m_BuyValue;
	
    /// <summary>
    /// 되팔기 비용
    /// </summary>
    public int m_SellValue;
	
    /// <summary>
    /// 공격력
    /// </summary>
    public float m_AttackPower;
    
    /// <summary>
    /// 관측 범위
    /// </summary>
    public float m_ObserveRange;
    
    /// <summary>
    /// 공격 최소 거리
    /// </summary>
    public float m_AttackMinRange;
    
    /// <summary>
    /// 공격 최대 거리
    /// </summary>
    public float m_AttackMaxRange;
    
    /// <summary>
    /// 공격 속도
    /// </summary>
    public float m_AttackSpeed;

    /// <summary>
    /// 회전 속도
    /// </summary>
    public float m_RotateSpeed;
    
    /// <summary>
    /// 체력
    /// </summary>
    public float m_HP;
	
    /// <summary>
    /// 확장데이터1
    /// </summary>
    public float m_Extension1;
	
    /// <summary>
    /// 확장데이터2
    /// </summary>
    public float m_Extension2;
	
    /// <summary>
    /// 확장데이터3
    /// </summary>
    public float m_Extension3;
	
	/// <summary>
    /// 확장데이터4
    /// </summary>
    public float m_Extension4;
	
    /// <summary>
    /// 확장데이터5
    /// </summary>
    public float m_Extension5;
	
    /// <summary>
    /// 확장데이터6
    /// </summary>
    public float m_Extension6;
	
	#endregion
	
	/// <summary>
	/// 생성자
	/// </summary>
	/// <param name='dataLoader'>
	/// Data loader.
	/// </param>
	public CTowerTemplate( CSVLoader dataLoader )
	{
		// Reads values from wherever the loader currently stands, so the caller must position it
		// on this tower's row first.
		SetProperty( dataLoader );
	}
    
	/// <summary>
	/// Leaves every field at its default (zero or null), for callers that fill the fields
	/// themselves.
	/// </summary>
	public CTowerTemplate(){}

    /// <summary>
    /// Copies all 17 fields one by one; passing null throws NullReferenceException on the first
    /// read.
    /// </summary>
    public CTowerTemplate(CTowerTemplate o)
    {
        this.m_ModelID = o.m_ModelID;
        this.m_ModelName = o.m_ModelName;
        this.m_BuyValue = o.m_BuyValue;
        this.m_SellValue = o.m_SellValue;
        this.m_AttackPower = o.m_AttackPower;
        this.m_ObserveRange = o.m_ObserveRange;
        this.m_AttackMinRange = o.m_AttackMinRange;
        this.m_AttackMaxRange = o.m_AttackMaxRange;
        this.m_AttackSpeed = o.m_AttackSpeed;
        this.m_RotateSpeed = o.m_RotateSpeed;
        this.m_HP = o.m_HP;
        this.m_Extension1 = o.m_Extension1;
        this.m_Extension2 = o.m_Extension2;
        this.m_Extension3 = o.m_Extension3;
        this.m_Extension4 = o.m_Extension4;
        this.m_Extension5 = o.m_Extension5;
        this.m_Extension6 = o.m_Extension6;
    }

    /// <summary>
    /// Shallow copy; every field is a value type or an immutable string, so the result matches what
    /// the copy constructor builds.
    /// </summary>
    public object Clone()
    {
        return this.MemberwiseClone();
    }
    
	#region Method

    /// <summary>
    /// 상속 받는 데이터는 상속 대상자의 함수안에서 데이터를 사용해야 합니다.
    /// </summary>
    /// <param name="dataLoader"></param>
    protected void SetProperty(CSVLoader dataLoader)
    {
        // Reads 17 consecutive columns in this exact order: an int ID, a string name, two int
        // prices, then 13 floats. Reordering these lines changes which CSV column fills which
        // field.
        m_ModelID = dataLoader.GetInt();
        m_ModelName = dataLoader.GetString();
        m_BuyValue = dataLoader.GetInt();
        m_SellValue = dataLoader.GetInt();
        m_AttackPower = dataLoader.GetFloat();
        m_ObserveRange = dataLoader.GetFloat();
        m_AttackMinRange = dataLoader.GetFloat();
        m_AttackMaxRange = dataLoader.GetFloat();
        m_AttackSpeed = dataLoader.GetFloat();
        m_RotateSpeed = dataLoader.GetFloat();
        m_HP = dataLoader.GetFloat();
        m_Extension1 = dataLoader.GetFloat();
        m_Extension2 = dataLoader.GetFloat();
        m_Extension3 = dataLoader.GetFloat();
        m_Extension4 = dataLoader.GetFloat();
        m_Extension5 = dataLoader.GetFloat();
        m_Extension6 = dataLoader.GetFloat();
    }

	#endregion
	public float GetAtkPower()
	{
		float result = 1;
		// Model IDs 424 and 512 get double weight: attack power 50 gives 50*2/500*100 = 20 here,
		// and 10 for any other ID.
		if (m_ModelID == 424 || m_ModelID == 512)
		{
			result = m_AttackPower * 2 / 500 * 100;
		}	
		else
		{
			result = m_AttackPower   / 500 * 100;
		}

		return result;
	}

	public float GetFireRate()
	{
		// Stays 1 when attack speed is 0.1 or less.
		float result = 1;
		if (m_AttackSpeed > 0.1f)
		{
			// For example, attack speed 0.5 gives (2-0.5)/3*100 = 50.
			result =  (2-m_AttackSpeed) / 3 * 100 ;
		}
		return result;
	}

	public float GetAttackRange()
	{
		// For example, a max range of 3.5 gives 3.5/7*100 = 50.
		return m_AttackMaxRange / 7 * 100;
	}

    /// <summary>
    /// 타워 이름 반환
    /// </summary>
    /// <param name="towerid"></param>
    /// <returns></returns>
    public static string GetTowerLocalName(int towerid)
    {
        // The table is rebuilt on every call; capacity 43 matches the number of entries added
        // below.
        Dictionary<int, int> towerNameDic = new Dictionary<int,int>(43);

        // Each Add takes the current index and then increments it, so entries get consecutive
        // string indices in listing order: 211 gets this base value, 212 the next one, and so on.
        int index = 2426;
        towerNameDic.Add(211, index++);
        towerNameDic.Add(212, index++);
        towerNameDic.Add(223, index++);
        towerNameDic.Add(224, index++);
        towerNameDic.Add(233, index++);
        towerNameDic.Add(234, index++);
        towerNameDic.Add(111, index++);
        towerNameDic.Add(112, index++);
        towerNameDic.Add(123, index++);
        towerNameDic.Add(124, index++);
        towerNameDic.Add(133, index++);
        towerNameDic.Add(134, index++);
        towerNameDic.Add(311, index++);
        towerNameDic.Add(312, index++);
        towerNameDic.Add(323, index++);
        towerNameDic.Add(324, index++);
        towerNameDic.Add(333, index++);
        towerNameDic.Add(334, index++);
        towerNameDic.Add(711, index++);
        towerNameDic.Add(712, index++);
        towerNameDic.Add(723, index++);
        towerNameDic.Add(724, index++);
        towerNameDic.Add(733, index++);
        towerNameDic.Add(734, index++);
        towerNameDic.Add(511, index++);
        towerNameDic.Add(512, index++);
        towerNameDic.Add(523, index++);
        towerNameDic.Add(524, index++);
        towerNameDic.Add(533, index++);
        towerNameDic.Add(534, index++);
        towerNameDic.Add(611, index++);
        towerNameDic.Add(612, index++);
        towerNameDic.Add(623, index++);
        towerNameDic.Add(624, index++);
        towerNameDic.Add(633, index++);
        towerNameDic.Add(634, index++);
        towerNameDic.Add(411, index++);
        towerNameDic.Add(412, index++);
        towerNameDic.Add(423, index++);
        towerNameDic.Add(424, index++);
        towerNameDic.Add(433, index++);
        towerNameDic.Add(434, index++);
        towerNameDic.Add(811, index++);

        LocalizedStringData _localizedData = GameContext.GetInstance.localizedStringData;

        // An ID that is not in the table throws KeyNotFoundException.
        return _localizedData.GetString(towerNameDic[towerid]);
    }
}
