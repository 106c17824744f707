using UnityEngine;

// 소환수(사냥개) AI: HunterDogController 가 수명이 다하면 DEAD 로 바꾼다 (AI_BASE.stateDead)
public class AI_SOMMON_SWORD : AI_BASE
{
}
