using UnityEngine;

// 무기 부품 모델 표시용 마크 (WeaponObject.UpdateParts 가 켜고 끈다)
public class WeaponParts : MonoBehaviour
{
}
