/*
 * Enums for a player's table state and for each kind of turn step; StepDisplayHandler consumes the
 * steps.
 */
using UnityEngine;
using System;


public enum ePlayerState
{
    WaitingToJoinTheGame = 0,
    Playing_Active,
    Playing_Packed,
    Playing_disconnected,
    LeftTable,
    MaxPlayerStates
}

public enum ePlayerStepType
{
    Chaal = 0,
    Double,
    Pack,
    Show,
    SeeCards,
    NoStep_TimeOut,
    Blind,
    Side_Show
}
