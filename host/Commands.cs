// The host's part of Unity's input and display: the typed commands a person gives (click, key,
// type, pause, resume, show) carried out on the scene the engine stand-in holds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TeenPattiHost
{
    public static class Commands
    {
        /// <summary>Presses the newest active, interactable button of that name: pointer-down handlers, then onClick.</summary>
        public static bool Click(string name)
        {
            // Among active objects with exactly that name, takes the last one whose Button is
            // interactable, in the order EngineLoop.AllGameObjects yields them. An inactive or
            // disabled button of the same name is passed over rather than blocking the match.
            Button button = EngineLoop.AllGameObjects()
                .Where(go => go.name == name && go.activeInHierarchy)
                .Select(go => go.GetComponent<Button>())
                .LastOrDefault(b => b != null && b.interactable);
            if (button == null)
            {
                return false;
            }
            // Pointer-down components on the button's own object run first, each with a fresh
            // event, so whatever they set is in place before the onClick listeners run.
            foreach (IPointerDownHandler handler in button.GetComponents<IPointerDownHandler>())
            {
                handler.OnPointerDown(new PointerEventData());
            }
            button.onClick.Invoke();
            return true;
        }

        public static bool Key(string keyName)
        {
            // Matching ignores case, so "escape" and "Escape" both give KeyCode.Escape. An unknown
            // name reports failure without pressing anything.
            if (!Enum.TryParse(keyName, true, out KeyCode key))
            {
                return false;
            }
            EngineLoop.PressKey(key);
            return true;
        }

        public static bool Type(string name, string text)
        {
            // Picks the last active object of that name that holds an InputField. Unlike Click,
            // there is no interactable check here.
            InputField field = EngineLoop.AllGameObjects()
                .Where(go => go.name == name && go.activeInHierarchy)
                .Select(go => go.GetComponent<InputField>())
                .LastOrDefault(f => f != null);
            if (field == null)
            {
                return false;
            }
            // Sets the whole string at once, with no input character by character.
            field.text = text;
            return true;
        }

        /// <summary>Each open screen and each active seat with its texts and buttons.</summary>
        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            UICanvasHandler canvases = UICanvasHandler.Instance;
            if (canvases != null)
            {
                // Only direct children of the canvas handler count as screens, and only those
                // active in the hierarchy are listed.
                foreach (Transform screen in canvases.transform)
                {
                    if (screen.gameObject.activeInHierarchy)
                    {
                        sb.AppendLine("screen " + screen.name);
                        Describe(screen.gameObject, sb);
                    }
                }
            }
            if (TeenPattiGameplayHandler.Instance != null)
            {
                TeenPattiGameplayHandler table = TeenPattiGameplayHandler.Instance;
                sb.AppendLine("table pot: " + table._textChipsOnTheTable.text);
                // The player's own seat comes first, then the other seats in list order.
                foreach (PlayerHandlerBase seat in new[] { (PlayerHandlerBase)table._selfPlayerHandler }.Concat(table._arrOtherPlayers))
                {
                    if (seat.gameObject.activeInHierarchy)
                    {
                        // The " [turn]" mark comes from whether the seat's timer fill object is
                        // active.
                        sb.AppendLine("seat " + seat._iSeatingPositionID + " (network " + seat._iNetworkSeatingPositionID + ") " + seat.name
                            + (seat._timefillHandler.gameObject.activeInHierarchy ? " [turn]" : "") + " state " + seat.getPlayerState());
                        List<CardHandler> cards = Cards(seat);
                        // Cards are counted as open or closed, in order of first appearance. For
                        // example, closed, closed, open gives "2 closed, 1 open".
                        sb.AppendLine("  cards: " + (cards.Count == 0 ? "none" : string.Join(", ", cards
                            .GroupBy(card => card.getCardState() == eCARD_STATE.Open ? "open" : "closed")
                            .Select(group => group.Count() + " " + group.Key))));
                        Describe(seat.gameObject, sb);
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>The cards a seat holds (its list is not public).</summary>
        public static List<CardHandler> Cards(PlayerHandlerBase seat)
        {
            // Reads the non-public field marrCards by reflection; the cast needs that field to
            // hold a List<CardHandler>.
            return (List<CardHandler>)typeof(PlayerHandlerBase).GetField("marrCards", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(seat);
        }

        static void Describe(GameObject root, StringBuilder sb)
        {
            // The search includes root itself and skips inactive children. Empty texts are left
            // out, and line breaks become " / " so each entry stays on one output line.
            foreach (Text text in root.GetComponentsInChildren<Text>())
            {
                if (!string.IsNullOrEmpty(text.text))
                {
                    sb.AppendLine("  text " + text.name + ": " + text.text.Replace("\n", " / "));
                }
            }
            foreach (TextMesh text in root.GetComponentsInChildren<TextMesh>())
            {
                if (!string.IsNullOrEmpty(text.text))
                {
                    sb.AppendLine("  text " + text.name + ": " + text.text.Replace("\n", " / "));
                }
            }
            foreach (Button button in root.GetComponentsInChildren<Button>())
            {
                // Every button found is listed, and those not interactable are marked.
                sb.AppendLine("  button " + button.name + (button.interactable ? "" : " (not interactable)"));
            }
        }
    }
}
