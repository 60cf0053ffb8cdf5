public delegate void TweenCallback(ITweener tweener);
