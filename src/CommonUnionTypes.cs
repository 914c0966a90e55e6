using System;
using UnityEngine;

// 캐릭터의 가능한 상태를
// 다른 스크립트가 알 수 있게 열거해둠
[Serializable]
public enum CharacterState
{
    Idle = 0,
    Walking = 1,
    Trotting = 2,
    Running = 3,
    Jumping = 4,
}

// 이 스크립트가 다른 스크립트를 위해 정의해 둔 열거형들
[Serializable]
public enum MovementTransferOnJump
{
    None = 0,
    InitTransfer = 1,
    PermaTransfer = 2,
    PermaLocked = 3
}

/// <summary>
/// Events a tank can report to other scripts.
/// </summary>
[Serializable]
public enum TK_EVENT
{
    OnHello = 0,
    OnCollision = 1,
    OnReadyToFire = 2,
    OnOutOfGas = 3,
    OnMoveDone = 4,
    OnHit = 5,
    OnOutOfAmmo = 6,
    OnGetItem = 7,
    OnDetectTank = 8,
    OnDetectItem = 9,
    OnBye = 10
}

[Serializable]
public enum TK_HIT_PART
{
    Turret = 0,
    Body = 1,
    LeftTrack = 2,
    RightTrack = 3,
    Unknown = 4
}

[Serializable]
public enum TK_HIT_REGION
{
    Front = 0,
    Rear = 1,
    Left = 2,
    Right = 3,
    Unknown = 4
}
