using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DG.Tweening.Core;
using I2.Loc;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The parts of the menu scenes that repeat (cards of the decks and of the collection, the
    /// locked cards, the world map's level nodes, the unit previews) and the prefabs the menu's
    /// scripts instantiate (the skill icons of the card view, the cards of a shop chest and their
    /// summary rows). Prefabs are made once, outside every scene.
    /// </summary>
    public static class MenuPrefabs
    {
        // ---- small pieces -----------------------------------------------------------------------

        public static TextMeshProUGUI Label(Transform parent, string name, string text = "")
        {
            var label = Add<TextMeshProUGUI>(name, parent);
            label.text = text;
            return label;
        }

        /// <summary>A text whose I2 term the code sets (the term is what shows: no translation is loaded).</summary>
        public static TextMeshProUGUI Term(Transform parent, string name, string term)
        {
            TextMeshProUGUI label = Label(parent, name);
            label.gameObject.AddComponent<Localize>().SetTerm(term);
            return label;
        }

        public static Image Picture(Transform parent, string name, bool active = true)
        {
            var image = Add<Image>(name, parent);
            image.sprite = new Sprite { name = name };
            image.gameObject.SetActive(active);
            return image;
        }

        public static GameObject Group(Transform parent, string name, bool active = true)
        {
            GameObject go = Ui(name, parent);
            go.SetActive(active);
            return go;
        }

        /// <summary>An Image and a Button on one object, with a label child when a text is given.</summary>
        public static Button Btn(Transform parent, string name, string label = null)
        {
            GameObject go = Ui(name, parent, typeof(Image), typeof(Button));
            var button = go.GetComponent<Button>();
            button.targetGraphic = go.GetComponent<Image>();
            if (label != null) Label(go.transform, "Label", label);
            return button;
        }

        /// <summary>A call set on the button in the inspector (what the code does not wire itself).</summary>
        public static void OnClick(Button button, UnityAction call)
        {
            UnityEditor.Events.UnityEventTools.AddPersistentListener(button.onClick, call);
        }

        /// <summary>A DOTweenAnimation that waits to be restarted by its id: a short punch of the scale.</summary>
        public static DOTweenAnimation Tween(GameObject go, string id, DOTweenAnimationType type = DOTweenAnimationType.PunchScale)
        {
            var tween = go.AddComponent<DOTweenAnimation>();
            tween.animationType = type;
            tween.id = id;
            tween.autoPlay = false;
            tween.autoKill = false;
            tween.duration = 0.3f;
            tween.endValueV3 = type == DOTweenAnimationType.Scale ? Vector3.one : new Vector3(0.1f, 0.1f, 0f);
            tween.optionalInt0 = 10;
            tween.optionalFloat0 = 1f;
            return tween;
        }

        public static SkeletonAnimation SpineOn(GameObject go, string start, bool loop, params string[] animations)
        {
            var skeleton = go.AddComponent<SkeletonAnimation>();
            skeleton.skeletonDataAsset = Skeleton(animations);
            skeleton.loop = loop;
            if (start != null) skeleton.AnimationName = start;
            return skeleton;
        }

        public static List<Sprite> Sprites(string name, int count)
        {
            return Enumerable.Range(1, count).Select(i => new Sprite { name = name + i }).ToList();
        }

        /// <summary>A text that counts to its number (the header's coins and gems, the card view's values).</summary>
        public static TextMeshProUGUI Number(Transform parent, string name, string text = "0")
        {
            TextMeshProUGUI label = Label(parent, name, text);
            label.gameObject.AddComponent<SlidingNumber>();
            return label;
        }

        // ---- cards ------------------------------------------------------------------------------

        /// <summary>
        /// A card button (CardButtonController with its EnemyCardInfomation, ViewButton and Button on
        /// the same object, as FightButton and ViewButton reach them). Collection cards also have the
        /// "new" badge and are dragged onto the deck (ButtonMoveController); enemy cards show no copies bar.
        /// </summary>
        public static CardButtonController CardButton(Transform parent, string name, bool isEnemy, bool collection)
        {
            GameObject go = Ui(name, parent, typeof(Image), typeof(Button), typeof(CardButtonController), typeof(EnemyCardInfomation), typeof(ViewButton));
            var card = go.GetComponent<CardButtonController>();
            card.IsEnemy = isEnemy;
            card.CardBg = go.GetComponent<Image>();
            go.GetComponent<Button>().targetGraphic = card.CardBg;
            card.Infomation = go.GetComponent<EnemyCardInfomation>();
            card.EnemyIcon = Picture(go.transform, "Icon");
            card.EnergyEnemyText = Label(go.transform, "Energy");
            card.LevelEnemyText = Label(go.transform, "Level");
            card.CardInfomationBg = Picture(go.transform, "CardBar", !isEnemy).rectTransform;
            card.CardInfomation = Picture(card.CardInfomationBg, "Fill").rectTransform;
            card.CardDetailText = Label(card.CardInfomationBg, "Copies");
            card.NormalArrow = Picture(card.CardInfomationBg, "NormalArrow").gameObject;
            card.UpgradeArrow = Picture(card.CardInfomationBg, "UpgradeArrow", false).gameObject;
            card.FullCardUpgrade = Picture(go.transform, "Full", false);
            card.BlackBG = Picture(go.transform, "InDeck", false);
            if (collection)
            {
                card.IsHasStatus = true;
                card.Status = Picture(go.transform, "New", false);
                go.AddComponent<ButtonMoveController>();
            }
            return card;
        }

        /// <summary>One deck: six slots, each holding a card (CardController reads the slot's place).</summary>
        public static CardController Deck(Transform parent, string name, bool isEnemy)
        {
            GameObject go = Ui(name, parent, typeof(CardController));
            var deck = go.GetComponent<CardController>();
            deck.RootFindCardCollection = go;
            for (int j = 0; j < StaticDatagame.MaxSlotBattleDeck; j++)
            {
                GameObject slot = Ui("Slot" + (j + 1), go.transform);
                slot.transform.localPosition = new Vector3(j % 3 * 110f - 110f, j / 3 * -140f, 0f);
                CardButton(slot.transform, "Card", isEnemy, false);
            }
            return deck;
        }

        /// <summary>The player's three battle decks on one strip, with the deck selector buttons.</summary>
        public static BattleDeckController PlayerDecks(Transform parent, string name)
        {
            GameObject go = Ui(name, parent, typeof(BattleDeckController));
            var decks = go.GetComponent<BattleDeckController>();
            decks.RectBattleDeck = Ui("Decks", go.transform).GetComponent<RectTransform>();
            for (int i = 0; i < 3; i++)
            {
                Deck(decks.RectBattleDeck, "Deck" + (i + 1), false).transform.localPosition = new Vector3(i * 400f - 400f, 0f, 0f);
            }
            decks._battleSelectButtonArray = new BattleSelectButton[3];
            for (int i = 0; i < 3; i++)
            {
                Button button = Btn(go.transform, "SelectDeck" + (i + 1), "Deck " + (i + 1));
                var select = button.gameObject.AddComponent<BattleSelectButton>();
                select.ButtonId = i;
                select.Lock = Picture(button.transform, "Lock").gameObject;
                decks._battleSelectButtonArray[i] = select;
            }
            return decks;
        }

        /// <summary>The level's enemies: one deck of six, no selector.</summary>
        public static BattleDeckController EnemyDeck(Transform parent, string name)
        {
            GameObject go = Ui(name, parent, typeof(BattleDeckController));
            var decks = go.GetComponent<BattleDeckController>();
            decks.RectBattleDeck = Ui("Decks", go.transform).GetComponent<RectTransform>();
            decks._battleSelectButtonArray = new BattleSelectButton[0];
            Deck(decks.RectBattleDeck, "Enemies", true);
            return decks;
        }

        /// <summary>A card not found yet: its locked look, and the locked card's view on click.</summary>
        public static EnemyNotFoundViewController LockedCard(Transform parent, string name)
        {
            GameObject go = Ui(name, parent, typeof(Image), typeof(Button), typeof(EnemyNotFoundViewController), typeof(EnemyCardLockInfomation), typeof(ViewCardLock));
            var view = go.GetComponent<EnemyNotFoundViewController>();
            view.Boder = go.GetComponent<Image>();
            go.GetComponent<Button>().targetGraphic = view.Boder;
            view.Icon = Picture(go.transform, "Icon");
            view.EnergyText = Label(go.transform, "Energy");
            view.IsAvailablePreview = true;
            return view;
        }

        // ---- the world map --------------------------------------------------------------------

        public const string AnimLocked = "Locked", AnimBattle = "Battle", AnimClear = "Clear";

        /// <summary>A level node of the region map: its Spine look, its number, its Button.</summary>
        public static MapLevel LevelNode(Transform parent, int level)
        {
            GameObject go = Ui("Level" + level, parent, typeof(Image), typeof(Button));
            go.transform.localPosition = new Vector3((level - 1) % StaticDatagame.CountLevelForOneRegion * 150f, level % 2 * 80f, 0f);
            var node = go.AddComponent<MapLevel>();
            node.Level = level;
            node.NameAnimLocked = AnimLocked;
            node.NameAnimCurrentBattle = AnimBattle;
            node.NameAnimClear = AnimClear;
            node.LevelSpineData = SpineOn(Ui("Spine", go.transform), AnimLocked, true, AnimLocked, AnimBattle, AnimClear);
            node.LevelText = Label(go.transform, "Number", level.ToString());
            return node;
        }

        // ---- unit previews -----------------------------------------------------------------------

        /// <summary>
        /// A unit shown in the card view: its skeleton, and its AnimationController with the
        /// animation list filled as the scene saves it (the preview reads it on the frame it opens).
        /// </summary>
        public static SkeletonAnimation PreviewUnit(Transform parent, int id)
        {
            bool spell = StaticDatagame.SpellCardCollection.Contains(id);
            string[] names = spell ? new[] { "Idle" } : new[] { "Idle", "Attack", "Move", "Dead" };
            GameObject go = Obj("Unit" + id, parent);
            SkeletonAnimation skeleton = SpineOn(go, "Idle", true, names);
            var animation = go.AddComponent<AnimationController>();
            animation.AnimationName = names;
            animation.AnimationDuration = names.Select(n => 1f).ToArray();
            go.SetActive(false);
            return skeleton;
        }

        // ---- prefabs ------------------------------------------------------------------------------

        private static GameObject shopCard, skillIcon, chestCard, chestCardShow, coinCard, coinCardShow, expCard, expCardShow;

        /// <summary>
        /// A skill icon of the card view (CurveControllerFollowCoutElement.ElementPrefab): the icon,
        /// child 0 the lock with its unlock-level text, and the skill's info panel shown while the
        /// icon is held.
        /// </summary>
        public static GameObject SkillIcon()
        {
            return skillIcon = skillIcon ?? Scenes.Asset(() =>
            {
                GameObject go = Ui("SkillIcon", null, typeof(Image), typeof(ViewInformationSkill));
                var info = go.GetComponent<ViewInformationSkill>();
                info.Lock = Picture(go.transform, "Lock");
                TextMeshProUGUI unlock = Label(info.Lock.transform, "UnlockLevel");
                unlock.gameObject.AddComponent<LocalizationParamsManager>();
                unlock.gameObject.AddComponent<Localize>();
                GameObject panel = Group(go.transform, "SkillPanel", false);
                info.skillPanel = panel;
                info.IconSkill = Picture(panel.transform, "Icon");
                info.TextNameSkill = Label(panel.transform, "Name");
                info.TextNameSkill.gameObject.AddComponent<Localize>();
                info.TextInfomationSkill = Label(panel.transform, "Info");
                info.TextInfomationSkill.gameObject.AddComponent<Localize>();
                info.colorInfoSkillLocked = Color.gray;
                return go;
            });
        }

        /// <summary>A card on sale in the shop (SIS's item of the card container): its icon, name, copies bar and price.</summary>
        public static GameObject ShopCard()
        {
            return shopCard = shopCard ?? Scenes.Asset(() =>
            {
                GameObject go = Ui("ShopCard", null, typeof(Image), typeof(Button), typeof(CardButtonController), typeof(SIS.IAPItem));
                var card = go.GetComponent<CardButtonController>();
                card.CardBg = go.GetComponent<Image>();
                card.EnemyIcon = Picture(go.transform, "Icon");
                card.CardInfomationBg = Picture(go.transform, "CardBar").rectTransform;
                card.CardInfomation = Picture(card.CardInfomationBg, "Fill").rectTransform;
                card.CardDetailText = Label(card.CardInfomationBg, "Copies");
                card.NormalArrow = Picture(card.CardInfomationBg, "NormalArrow").gameObject;
                card.UpgradeArrow = Picture(card.CardInfomationBg, "UpgradeArrow", false).gameObject;
                card.FullCardUpgrade = Picture(go.transform, "Full", false);
                go.GetComponent<SIS.IAPItem>().price = new[] { Add<Text>("Price", go.transform) };
                return go;
            });
        }

        private static GameObject Removable(GameObject go)
        {
            go.AddComponent<DotweenController>();
            return go;
        }

        /// <summary>A card coming out of a chest (ChestCardata), the one shown big while it is revealed.</summary>
        public static GameObject ChestCard()
        {
            return chestCard = chestCard ?? Scenes.Asset(() =>
            {
                GameObject go = Removable(Ui("ChestCard", null, typeof(ChestCardata), typeof(ChestCardShowController)));
                var card = go.GetComponent<ChestCardata>();
                card.BackImage = Picture(go.transform, "Back");
                card.Boder = Picture(go.transform, "Border");
                card.ImageIcon = Picture(go.transform, "Icon");
                card.Name = Label(go.transform, "Name");
                card.Type = Label(go.transform, "Type");
                card.Type.gameObject.AddComponent<Localize>();
                card.Level = Label(go.transform, "Level");
                card.InfomationCardCollection = Label(go.transform, "Copies");
                card.BonusText = Label(go.transform, "Bonus");
                card.EffectNew = Group(go.transform, "EffectNew", false);
                card.NewCard = Picture(go.transform, "New", false);
                card.NormalArrow = Picture(go.transform, "NormalArrow").gameObject;
                card.FullArrow = Picture(go.transform, "FullArrow", false).gameObject;
                card.NormalImage = Picture(go.transform, "NormalBar").transform;
                card.FullImage = Picture(go.transform, "FullBar", false).transform;
                return go;
            });
        }

        /// <summary>A row of the chest summary: a card and its copies (LastCardata).</summary>
        public static GameObject ChestCardShow()
        {
            return chestCardShow = chestCardShow ?? Scenes.Asset(() =>
            {
                GameObject go = Ui("ChestCardRow", null, typeof(LastCardata), typeof(ChestCardShowController));
                go.GetComponent<ChestCardShowController>().IsSummary = true;
                var card = go.GetComponent<LastCardata>();
                card.Boder = Picture(go.transform, "Border");
                card.ImageIcon = Picture(go.transform, "Icon");
                card.CountCard = Label(go.transform, "Count");
                card.NewCardImg = Picture(go.transform, "New", false);
                card.EffectPrefab = Group(go.transform, "Effect", false);
                return go;
            });
        }

        private static GameObject CoinOrExp<T>(string name) where T : Component
        {
            GameObject go = Removable(Ui(name, null, typeof(Image), typeof(T), typeof(ChestCardShowController)));
            go.GetComponent<ChestCardShowController>().IsSummary = name.EndsWith("Row");
            TextMeshProUGUI amount = Label(go.transform, "Amount");
            if (go.GetComponent<CoinCardData>() is CoinCardData coin) coin.CoinText = amount;
            if (go.GetComponent<ExpCardData>() is ExpCardData exp) exp.ExText = amount;
            return go;
        }

        public static GameObject CoinCard() { return coinCard = coinCard ?? Scenes.Asset(() => CoinOrExp<CoinCardData>("CoinCard")); }

        public static GameObject CoinCardShow() { return coinCardShow = coinCardShow ?? Scenes.Asset(() => CoinOrExp<CoinCardData>("CoinRow")); }

        public static GameObject ExpCard() { return expCard = expCard ?? Scenes.Asset(() => CoinOrExp<ExpCardData>("ExpCard")); }

        public static GameObject ExpCardShow() { return expCardShow = expCardShow ?? Scenes.Asset(() => CoinOrExp<ExpCardData>("ExpRow")); }
    }
}
