/*
 * Draws a tower's shot toward a target in the style named by its trail table row: a Vectrosity
 * laser, a chained laser, a timed trail prefab, or a burst of SimpleBullet objects released on a
 * timer. SetEffect must run first to load the row and create the bullets. PlayEffect dispatches by
 * style, Update keeps a looping laser on its target and releases bullets, and DestroyEffect tears
 * the shot down. effectState true means idle, and the looping styles only start from idle.
 */
using UnityEngine;
using Vectrosity;
using Structures;
using System.Collections.Generic;
public class TowerTrailFX : MonoBehaviour {
	
	protected GameObject TowerTrailFx;
	protected CEffectProperty FXtable;
	protected TrailLinked_path TrailLinked;
	protected LaserMulti_path LaserMulti;
	protected TrailTimed TimeTrail;
	protected ParticleEmitter[] emitter;
	protected string m_ModelID;
	
	Vector3[] linePoints;
	VectorLine line;
	public int LaserIndex = 0;
	public Material lineMaterial;
	public int maxPoints;
	private int vecindex;
	
	/// <summary>
	/// Style codes compared with FXtable.effectStyle. PROJECTILE_MULTI is never assigned, so it
	/// holds the default 0, and rows with style 0 take the projectile path.
	/// </summary>
	private static readonly int LASERSINGLE_PATH = 1;
	private static readonly int LASERMULTI_PATH = 2;
	private static readonly int TRAILTIMED = 3;
	
	private static readonly int PROJECTILE_MULTI;
	
	E_TARGETTYPE TargetType;
	int DestTargetid;
	int towerid;
	private float bullettime;
	
	public int bulletcount = 1;
	public float coneAngle = 0.15f;
	public float bulletAngle = 0.13f;
	public float bulletCycle = 0.3f;
	
	
	private bool _effectState = true;
	
	private object _lock = new object();
	private CEffectFactory EffectFactory {
		get {
			CEffectFactory rv = null;
			GameObject go = GameObject.FindWithTag("EffectFactory") ;
			if (go != null)
			{
				lock(_lock)
				{
					rv = go.GetComponent<CEffectFactory>() ;	
				}
			}
			return rv;
		}
	}
	
	public bool effectState{
		get {
			return _effectState;
		} set {
			_effectState = value;
		}
	}
	
	private Vector3 _unitPosition = new Vector3(0.0f,0.0f,0.0f);
	public Vector3 unitPosition{
		get {
			return _unitPosition;
		} set {
			_unitPosition = value;
		}
	}

	// for cashing
	private Vector3[] pointsCashing = new Vector3[2];
	
	public float lineWidth=4;
   	private Vector3[] points = new Vector3[6];
	
	List<SimpleBullet> Bullets = new List<SimpleBullet>() ;
	
	public void SetEffect(int modelID) {
				
		CEffectFactory EffectFactory = this.EffectFactory;
		
		if (EffectFactory != null) {
			m_ModelID = modelID.ToString() ;
			towerid = modelID;
			FXtable = EffectFactory.TrailFxtable[m_ModelID].Clone() as CEffectProperty;
			TowerTrailFx = EffectFactory.m_TrailEffects[FXtable.effectNum] ;
			
			if(FXtable.effectStyle == PROJECTILE_MULTI){
				bulletAngle = 0.13f;
				// Burst size and release interval depend on the model: 223 and 224 fire 6 bullets
				// every 0.05 s, 211 and 212 fire 3 every 0.1 s, and all others fire 1 every 0.1 s.
				if(modelID == 223 || modelID == 224)
				{
					bulletcount = 6;
					bulletCycle = 0.05f;
				}
				else if(modelID == 211 || modelID == 212)
				{
					bulletcount = 3;
					bulletCycle = 0.1f;
				}
				else 
				{
					bulletcount = 1;					
					bulletCycle = 0.1f;
				}
				
				
				CreateBullet();
			}
		}
	}
	
	public void PlayEffect(E_TARGETTYPE _targettype, int targetid) {
		if(FXtable.effectStyle == PROJECTILE_MULTI) {
			TargetType = _targettype;
			ShotProJectile(targetid);
		} else if(FXtable.effectStyle == LASERSINGLE_PATH && m_ModelID != "633" && m_ModelID != "634") {
			ShotLaserSingle(0, targetid);
		} else if(FXtable.effectStyle == TRAILTIMED) {
			ShotTrailTimed();
		}
	}
	
	public bool IsContained(int towerid) {
		CEffectFactory EffectFactory = this.EffectFactory;
		
		if (EffectFactory != null) {
			return EffectFactory.TrailFxtable.ContainsKey(towerid.ToString());
		}
		return false;
	}

	
	public void CreateBullet()
	{
		for(int i = 0; i < bulletcount; i++)
		{
			// Each bullet is a separate, inactive root object cloned from the prefab. Its caller
			// is the UnitBase under this root, and its origin is this transform.
			GameObject bullet = Instantiate(TowerTrailFx) as GameObject;
			bullet.gameObject.SetActiveRecursively(false);
			Bullets.Add( bullet.GetComponent<SimpleBullet>() );
			Bullets[i].Caller = transform.root.GetComponentInChildren<UnitBase>();
			Bullets[i].bulletTr = transform;
		}
	}
	
	public void ShotLaserSingle(int StartTarget, int DestTarget) {
		DestTargetid = DestTarget;
		// A looping row draws one line from the tower to the target. Update then keeps its end on
		// the target until DestroyEffect.
		if(effectState && FXtable.lifeTime < 0.0f){
			SetLaser() ;
            UnitBase target = UnitPool.GetInstance[DestTarget];
			if (null != target)
            {
                line.points3 = new Vector3[] { transform.position, target.getCenterWeight() };
				Vector.DrawLine3D(line);
                effectState = false;
            }
		} else if(FXtable.lifeTime > 0.0f){
			
			// A positive lifeTime chains hops, and a lifeTime of exactly 0 draws nothing. The
			// first call at index 0 sets points 0 to the tower and 1 to target A, then draws 0..1.
			// The next call, from A to B, sets minDrawIndex to 0, writes points 1 and 2, and draws
			// 0..2. The six slots fit five hops before DestroyEffect resets LaserIndex.
			if(LaserIndex == 0) {
				SetLaser() ;
			}
			else
			{
				line.minDrawIndex = vecindex - 1;
			}

            UnitBase StartTargetx = UnitPool.GetInstance[StartTarget];
            UnitBase DestTargetx = UnitPool.GetInstance[DestTarget];
           
            // A StartTarget of 0 means the hop begins at the tower itself.
            if(StartTarget == 0)
			{
				vecindex = 0 + LaserIndex;
				points[vecindex] = transform.position;
			}
			else if (StartTargetx != null)
            {
                vecindex = 0 + LaserIndex;
                points[vecindex] = StartTargetx.getCenterWeight();
            }
			
			if (DestTargetx != null)
            {
                vecindex = 1 + LaserIndex;
                points[vecindex] = DestTargetx.getCenterWeight();

            }
			
			if (null != line)
			{
            	line.points3 = points;
            	line.maxDrawIndex = vecindex;
            	Vector.DrawLine3D( line );
            	LaserIndex++ ;
			}
		}
	}
	
	public void ShotTrailTimed() {
		if(effectState && FXtable.lifeTime < 0.0f){
						
			// Only the TrailTimed component is cloned. Its root is parented to this tower and
			// placed at the table offset.
			TimeTrail = Instantiate(TowerTrailFx.GetComponent<TrailTimed>() , transform.position , transform.rotation) as TrailTimed;
			TimeTrail.transform.root.parent = transform;
			TimeTrail.transform.localPosition = FXtable.effectPos;
			effectState = false;
		}
	}
	
	public void DestroyEffect() {
		// Tears down only the object that matches the current style. Bullets are just deactivated
		// and stay alive until OnDestroy.
		if( (null != line) && (FXtable.effectStyle == LASERSINGLE_PATH)) {
			Vector.DestroyLine(ref line) ;
		} else if((null != LaserMulti) && (FXtable.effectStyle == LASERMULTI_PATH)) {
			Destroy(LaserMulti) ;
		} else if((null != TimeTrail) && (FXtable.effectStyle == TRAILTIMED)) {
			Destroy(TimeTrail.gameObject) ;
		}
		
		if(FXtable.effectStyle == PROJECTILE_MULTI) {
			for(int i=0 ; i<bulletcount ; i++) Bullets[i].BulletActive = false;
		}
		
		effectState = true;
		LaserIndex = 0;
	}
	
	private void ShotProJectile(int targetID) {
		// When the target changes mid-fire, every bullet is re-aimed at once with a zero delay.
		if(targetID != DestTargetid) {
			DestTargetid = targetID;
			if(!effectState) {
				for(int i=0; i<bulletcount; i++) Bullets[i].InitBullet(TargetType, DestTargetid, towerid, 0.0f);
			}
		}
		
		// Starting from idle, only the first bullet is shown at once. The rest stay hidden until
		// MultiProjectileProcess releases them.
		if(effectState && FXtable.lifeTime < 0.0f){
			float shottime = 0.0f;
			Bullets[0].gameObject.SetActiveRecursively(true);
			Bullets[0].InitBullet(TargetType, DestTargetid, towerid, shottime);
			for(int i = 1 ; i<bulletcount ; i++){
				Bullets[i].gameObject.SetActiveRecursively(false);
				Bullets[i].InitBullet(TargetType, DestTargetid, towerid, shottime);
			}
			effectState = false;
			bullettime = 0;
		}
	}
	
	private void SetLaser() {
		// Builds a fresh 10-point line on each call, and the width argument is then replaced by 1.
		linePoints = new Vector3[10];
		
		line = new VectorLine("DrawnLine", linePoints, lineMaterial, lineWidth , LineType.Continuous);
		
		line.lineWidth = 1 ;
	}
	
	void Update() {
		
		if(FXtable != null && FXtable.effectStyle == LASERSINGLE_PATH && FXtable.lifeTime < 0.0f && null != line && !effectState) {
			
            // Redrawn every frame so the beam follows a moving target. If the unit is gone, the
            // line keeps its last position.
            UnitBase unit = UnitPool.GetInstance[DestTargetid];

			if( null != unit ) {
                pointsCashing[0] = transform.position;
                pointsCashing[1] = unit.getCenterWeight();
                line.points3 = pointsCashing;
                Vector.DrawLine3D(line);
			}
		}
		else if(FXtable != null && FXtable.effectStyle == PROJECTILE_MULTI && FXtable.lifeTime < 0.0f && !effectState) {
			MultiProjectileProcess();
		}
	}
	
	private void MultiProjectileProcess()
	{
		// Each time the accumulated time exceeds bulletCycle, the first bullet whose BulletActive
		// is false is shown and the timer restarts. With a 0.05 s cycle and 0.02 s frames, one
		// bullet goes out every third frame.
		bullettime += Time.deltaTime;
		if(bulletCycle < bullettime) {
			SimpleBullet shotBullet = Bullets.Find(x => {if(x.BulletActive) return false; return true;});
			if(shotBullet)
			{
				shotBullet.BulletActive = true;
				shotBullet.gameObject.SetActiveRecursively(true);
			}
			
			bullettime = 0;
		}
	}
	
	private void DestroyLaser() {
		Vector.DestroyLine(ref line);
	}
	
	public void Stop()
	{
		Destroy(this.gameObject);
	}
	
	void OnDestroy()
	{
		// Bullets are not children of this object, so they are destroyed here along with it.
		if(FXtable != null && FXtable.effectStyle == PROJECTILE_MULTI && Bullets != null)
		{
			foreach(SimpleBullet bullet in Bullets)
			{
				if(bullet != null)
					Destroy(bullet.transform.gameObject);
			}
		}
	}
}
