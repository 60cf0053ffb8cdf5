using UnityEngine;

public delegate void AvatarResultDelegate(Texture texture);
