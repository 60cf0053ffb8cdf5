using UnityEngine;

public class BulletExplodeInfo
{
	public BulletExplodeInfo(Bullet bullet, LevelComponentObstacle obstacle, Vector3 position)
	{
		Bullet = bullet;
		Obstacle = obstacle;
		Position = position;
	}

	public Bullet Bullet { get; private set; }

	public LevelComponentObstacle Obstacle { get; private set; }

	public Vector3 Position { get; private set; }
}
