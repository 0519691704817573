/*
 * Shows one car in the menu or on the map according to its saved upgrade levels, which it reads
 * with GameData.GetCarUpgradeLevel: category 0 shows the turbo, 1 picks wheel sprites, 2 sets how
 * many armor pieces appear and 3 shows the gun. SetCarUIObject chooses the map or menu setup from
 * isOnMap. The Animate methods drop a part in from above with LeanTween. When the part lands they
 * call CarDownAnimation, which bumps the body and plays the drill sound through the
 * MenuMusicController found in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarUIObject : MonoBehaviour {
    public float animationTime = 0.5f;

    public int carId;
    public RectTransform carBody;
    public Vector2 moveAnimationDistance;
    public RectTransform[] armors;
    public Image[] wheelImgs;
    public Image[] wheelForAnimImgs;
    public RectTransform turbo;
    public RectTransform gun;

    /// <summary>
    /// Indexed by wheel level minus one, so level 1 uses element 0, and there must be a sprite for
    /// every level up to the highest.
    /// </summary>
    public Sprite[] wheelSprites;
    public bool isOnMap;
    public Image lockImg;
    public Image sheetImg;

    private MenuMusicController menuMusicController;

    void Start() {
        menuMusicController = GameObject.FindGameObjectWithTag("MusicController").GetComponent<MenuMusicController>();
    }

    public void CarDownAnimation(float delay) {
        // Each move is computed from the current anchoredPosition, so skipping while the body
        // still moves keeps the offsets from stacking.
        if (LeanTween.isTweening(carBody)) return;
        LeanTween.move(carBody, carBody.anchoredPosition + moveAnimationDistance, animationTime).setOnComplete(() => {
            // This starts from the offset position, so subtracting the distance puts the body back
            // where it began, taking three times as long with an elastic ease.
            LeanTween.move(carBody, carBody.anchoredPosition - moveAnimationDistance, animationTime*3).setEase(LeanTweenType.easeOutElastic);
        }).setDelay(delay);
        // With animationTime 0.5 and delay 0.2, the sound plays at 0.45 s, halfway through the
        // outbound move.
        LeanTween.delayedCall(delay + animationTime / 2, () => {
            menuMusicController.PlayDrillSound();
        });
    }

    public void SetCarUIObject() {
        if (isOnMap) {
            SetMapCarUIObject();
        }
        else {
            SetMenuCarUIObject();
        }
    }

    public void AnimateGun(float delay) {
        // Raises the gun by 0.7 × Screen.height (756 for a height of 1080) before showing it, so
        // the target read below is its original y.
        gun.anchoredPosition = new Vector2(gun.anchoredPosition.x, gun.anchoredPosition.y + Screen.height * 0.7f);
        gun.gameObject.SetActive(true);
        LeanTween.moveY(gun, gun.anchoredPosition.y - Screen.height * 0.7f, 0.2f).setOnComplete(() => {
            CarDownAnimation(0);
        }).setDelay(delay);
    }

    void AnimateUgrade(int armorIdx, float delay) {
        armors[armorIdx].anchoredPosition = new Vector2(armors[armorIdx].anchoredPosition.x, armors[armorIdx].anchoredPosition.y + Screen.height * 0.7f);
        armors[armorIdx].gameObject.SetActive(true);
        LeanTween.moveY(armors[armorIdx], armors[armorIdx].anchoredPosition.y - Screen.height * 0.7f, 0.2f).setOnComplete(() => {
            CarDownAnimation(0);
        }).setDelay(delay);
    }

    public void AnimateArmor(int armorIdx, float delay) {
        // Takes a 1-based armor number, so 1 animates armors[0].
        AnimateUgrade(armorIdx - 1, delay);
    }

    public void AnimateTurbo(float delay) {
        // The turbo starts a full screen height above its place.
        turbo.anchoredPosition = new Vector2(turbo.anchoredPosition.x, turbo.anchoredPosition.y + Screen.height);
        turbo.gameObject.SetActive(true);
        LeanTween.moveY(turbo, turbo.anchoredPosition.y - Screen.height, 0.2f).setOnComplete(() => {
            CarDownAnimation(0);
        }).setDelay(delay);
    }

    public void AnimateWheels(float delay) {
        CarDownAnimation(delay);
        // Swaps the wheel sprites midway through the body's outbound move.
        LeanTween.delayedCall(this.animationTime / 2 + delay, () => {
            int wheelUpgradeLevel = GameData.GetCarUpgradeLevel(carId, 1);
            for (int i = 0; i < wheelImgs.Length; i++) {
                // At level 0 the current sprites stay as they are.
                if (wheelUpgradeLevel == 0) break;
                wheelImgs[i].sprite = wheelSprites[wheelUpgradeLevel - 1];
            }

        });
    }

    public void UnlockAnimation() {
        Color newColor = Color.white;
        newColor.a = 0;
        // The lock and the sheet fade to transparent over 0.35 s after 0.15 s, while the lock
        // rises 80 units.
        LeanTween.color(lockImg.rectTransform, newColor, 0.35f).setDelay(0.15f);
        LeanTween.color(sheetImg.rectTransform, newColor, 0.35f).setDelay(0.15f);
        LeanTween.move(lockImg.rectTransform, lockImg.rectTransform.anchoredPosition + new Vector2(0, 80), 0.5f);
    }

    public void SetMapCarUIObject() {
        lockImg.gameObject.SetActive(false);
        sheetImg.gameObject.SetActive(false);
        int containedArmorUpgradeCount = GameData.GetCarUpgradeLevel(carId, 2);
        // For armor level N this shows armors[0..N-1]. N must not exceed armors.Length, and parts
        // are only switched on here.
        for (int i = 0; i < containedArmorUpgradeCount; i++) {
            if (containedArmorUpgradeCount == 0) break;
            armors[i].gameObject.SetActive(true);
        }

        int wheelUpgradeLevel = GameData.GetCarUpgradeLevel(carId, 1);
        for (int i = 0; i < wheelImgs.Length; i++) {
            if (wheelUpgradeLevel == 0) break;
            wheelImgs[i].sprite = wheelSprites[wheelUpgradeLevel - 1];
        }

        if (GameData.GetCarUpgradeLevel(carId, 0) != 0) {
            turbo.gameObject.SetActive(true);
        }

        if (GameData.GetCarUpgradeLevel(carId, 3) != 0) {
            gun.gameObject.SetActive(true);
        }
    }

    public void SetMenuCarUIObject() {
        int containedArmorUpgradeCount = GameData.GetCarUpgradeLevel(carId, 2);
        for (int i = 0; i < containedArmorUpgradeCount; i++) {
            if (containedArmorUpgradeCount == 0) break;
            armors[i].gameObject.SetActive(true);
        }

        int wheelUpgradeLevel = GameData.GetCarUpgradeLevel(carId, 1);
        for (int i = 0; i < wheelImgs.Length; i++) {
            if (wheelUpgradeLevel == 0) break;
            wheelImgs[i].sprite = wheelSprites[wheelUpgradeLevel - 1];
        }

        if (GameData.GetCarUpgradeLevel(carId, 0) != 0) {
            turbo.gameObject.SetActive(true);
        }

        if (GameData.GetCarUpgradeLevel(carId, 3) != 0) {
            gun.gameObject.SetActive(true);
        }

        // Unlike the map setup, this also activates the car's own object.
        gameObject.SetActive(true);
        return;
    }
}
