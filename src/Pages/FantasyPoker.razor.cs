/*
 * Generates random poker seats for an illustrated table and renders them. GetRandomSeats picks
 * four characters through GetRandomCharacters. GetRandomHudStats then gives each character VPIP,
 * PFR and hand counts drawn from ranges fixed per character type, along with a color marker.
 * FantasyPokerView generates nothing itself: it reads App.FantasyPokerSeats and draws the first
 * two seats in a tablet-or-mobile block and the first four in a laptop-or-wider block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using calsalia.com.client.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace calsalia.com.client.Pages
{

    /// <summary>
    /// Immutable holder for one seat: a character and the HUD numbers shown beside it.
    /// </summary>
    public class FantasyPokerSeat
    {
        public FantasyCharacter Character { get; }
        public int Vpip { get; }
        public int Pfr { get; }
        public int Hands { get; }
        public string ColorMarker { get; }


        public FantasyPokerSeat(FantasyCharacter character, int vpip, int pfr, int hands, string colorMarker)
        {
            Character = character;
            Vpip = vpip;
            Pfr = pfr;
            Hands = hands;
            ColorMarker = colorMarker;
        }

    }

    public static class FantasyPoker
    {
        /// <summary>
        /// Shared by GetRandom and GetRandomVpipPfr; GetRandomCharacters creates its own Random
        /// instances instead.
        /// </summary>
        public static System.Random Random = new Random();

        /// <summary>
        /// Runs lazily as an iterator, so each enumeration calls GetRandomCharacters again and
        /// yields a fresh set of seats.
        /// </summary>
        public static IEnumerable<FantasyPokerSeat> GetRandomSeats()
        {
            foreach (var character in GetRandomCharacters())
                yield return character.GetFantasyPokerSeat();

        }

        public static FantasyPokerSeat GetFantasyPokerSeat(this FantasyCharacter character)
        {
            var (vpip, pfr, hands, colorMarker) = character.GetRandomHudStats();
            return new FantasyPokerSeat(character, vpip, pfr, hands, colorMarker);

        }

        public static List<FantasyCharacter> GetRandomCharacters()
        {
            var characters = new List<FantasyCharacter>();
            while (characters.Count < 4)
            {
                // Next's upper bound is exclusive, so adding 1 to the largest defined value
                // includes that value in the draw. Every integer from 0 up to it can be drawn, and
                // any such integer without a case in GetRandomHudStats makes that method throw
                // later.
                var next = (FantasyCharacter)new Random().Next(0, (int)Enum.GetValues<FantasyCharacter>().Last() + 1);
                characters.AddIfNotContains(next);

            }

            return characters;
        }

        /// <summary>
        /// Every range comes from Random.Next, whose upper bound is exclusive; for example, a Rock
        /// gets VPIP 10 to 18 and hands 100 to 4999. Any value without a case, including an
        /// undefined number cast to the enum, throws NotImplementedException.
        /// </summary>
        public static (int vpip, int pfr, int hands, string colorMarker) GetRandomHudStats(this FantasyCharacter character)
        {
            switch (character)
            {
                case FantasyCharacter.Rock:
                    {
                        var (vpip, pfr) = GetRandomVpipPfr(10, 19);
                        return (vpip, pfr, GetRandom(100, 5000), "#B10928");
                    }
                case FantasyCharacter.Poo:
                    {
                        var (vpip, pfr) = GetRandomVpipPfr(40, 100);
                        return (vpip, pfr, GetRandom(100, 500), "#00A961");
                    }

                case FantasyCharacter.Shark:
                    {
                        var (vpip, pfr) = GetRandomVpipPfr(22, 30);
                        return (vpip, pfr, GetRandom(1000, 10000), "#B10928");
                    }
                case FantasyCharacter.Dummy:
                    // Only Dummy draws VPIP (40 to 59) and PFR (1 to 8) independently, so its PFR
                    // is not bounded by its VPIP.
                    return (GetRandom(40, 60), GetRandom(1, 9), GetRandom(100, 5000), "#00A961");
                case FantasyCharacter.Robot:
                    {
                        var (vpip, pfr) = GetRandomVpipPfr(20, 27);
                        return (vpip, pfr, GetRandom(10000, 50000), "#B10928");
                    }
                case FantasyCharacter.Monkey:
                    {
                        var (vpip, pfr) = GetRandomVpipPfr(40, 100);
                        return (vpip, pfr, GetRandom(100, 500), "#00A961");
                    }
                case FantasyCharacter.Vampire:
                    {
                        var (vpip, pfr) = GetRandomVpipPfr(22, 30);
                        return (vpip, pfr, GetRandom(1000, 10000), "#B10928");
                    }
                default:
                    throw new NotImplementedException(character.ToString());
            }
        }
        public static int GetRandom(int min, int max)
        {
            return Random.Next(min, max);
        }

        /// <summary>
        /// PFR is drawn from min up to, but not including, VPIP; with min 22 and VPIP 25, PFR is
        /// 22, 23 or 24. When VPIP equals min, Next(min, min) returns min, so PFR equals VPIP.
        /// </summary>
        public static (int vpip, int pfr) GetRandomVpipPfr(int min, int max)
        {
            var vpip = Random.Next(min, max);
            var pfr = Random.Next(min, vpip);
            return new(vpip, pfr);
        }
    }

    public class FantasyPokerView : BaseComponent
    {
        [CascadingParameter] public App App { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Local function used by both layout blocks. It writes into the outer builder, so its
            // sequence numbers repeat across calls and loop passes. Blazor accepts this and, with
            // no keys set, matches the repeated frames by position.
            void RenderCharacters(int count)
            {
                builder.OpenElement(7, "div");
                builder.AddAttribute(8, "class", "fantasy-poker relative");
                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "class", "row bottom-aligned space-between");
                // Take caps the seats at count, so when fewer seats are available, fewer
                // characters are rendered. For example, index 1 gives the class suffix seat1 on
                // the HUD, the wrapper and the image.
                foreach (var (index, seat) in App.FantasyPokerSeats.WithIndex().Take(count))
                {
                    string cssClass = "fantasy-poker__hud seat" + index;
                    builder.OpenElement(11, "div");
                    builder.AddAttribute(12, "class", "column centered fantasy-poker__character seat" + index);
                    builder.OpenComponent<HudSample>(13);
                    builder.AddAttribute(14, "Class", cssClass);
                    builder.AddAttribute(15, "Vpip", seat.Vpip);
                    builder.AddAttribute(16, "Pfr", seat.Pfr);
                    builder.AddAttribute(17, "Hands", seat.Hands);
                    builder.AddAttribute(18, "ColorMarker", seat.ColorMarker);
                    builder.CloseComponent();
                    builder.AddMarkupContent(19, "\r\n                        ");
                    builder.OpenElement(20, "img");
                    builder.AddAttribute(21, "class", "fantasy-poker__character-img seat" + index);
                    builder.AddAttribute(22, "src", GetImage(seat.Character));
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.AddMarkupContent(23, "\r\n            <img class=\"fantasy-poker__table\" src=\"./images/home/poker-table.png\">");
                builder.CloseElement();
            }

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", Class + " ");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "tablet-or-mobile");
            RenderCharacters(2);
            builder.CloseElement();
            builder.AddMarkupContent(4, "\r\n    ");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "laptop-or-wider");
            RenderCharacters(4);
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Builds the image path from the lower-cased enum name; for example, Rock gives
        /// ./images/home/rock.png.
        /// </summary>
        private string GetImage(FantasyCharacter character)
        {
            return "./images/home/" + character.ToString().ToLower() + ".png";
        }
    }
}
