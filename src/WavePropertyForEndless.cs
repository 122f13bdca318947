/// <summary>
/// Endless-mode wave event; m_EnemySpeed scales the enemies' move speed.
/// </summary>
public class WavePropertyForEndless : WaveProperty
{
	public float m_EnemySpeed = 1.0f;
}
