// Stand-in for DOTween (namespace DG.Tweening): sequences and the tweens that the game's scripts call,
// moved over the engine stand-in's frames with linear easing. Written for this project.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal float duree, ecoule;
        internal TweenCallback fin;

        // Puts the tween at t seconds from its start.
        internal virtual void Placer(float t) { }
    }

    public class Tweener : Tween
    {
        readonly Action depart;
        readonly Action<float> appliquer;
        bool parti;

        internal Tweener(float duration, Action depart, Action<float> appliquer)
        {
            duree = duration;
            this.depart = depart;
            this.appliquer = appliquer;
        }

        // The start value is read when the tween starts, as DOTween does.
        internal override void Placer(float t)
        {
            if (!parti) { parti = true; depart(); }
            appliquer(duree > 0 ? Math.Min(t / duree, 1) : 1);
        }
    }

    public class Sequence : Tween
    {
        readonly List<(float debut, Tween tween)> pistes = new List<(float, Tween)>();
        float dernierDebut;

        /// <summary>Adds the tween at the end of the sequence.</summary>
        public Sequence Append(Tween t)
        {
            dernierDebut = duree;
            return Join(t);
        }

        /// <summary>Adds the tween to start with the tween last appended (at 0 when none was).</summary>
        public Sequence Join(Tween t)
        {
            DOTween.actifs.Remove(t);
            pistes.Add((dernierDebut, t));
            duree = Math.Max(duree, dernierDebut + t.duree);
            return this;
        }

        public Sequence OnComplete(TweenCallback action)
        {
            fin = action;
            return this;
        }

        internal override void Placer(float t)
        {
            foreach ((float debut, Tween tween) in pistes) if (t >= debut) tween.Placer(t - debut);
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> actifs = new List<Tween>();

        public static Sequence Sequence() => Jouer(new Sequence());

        internal static T Jouer<T>(T tween) where T : Tween
        {
            actifs.Add(tween);
            return tween;
        }

        // Moves every playing tween on; one that ends calls its OnComplete once and stops.
        internal static void Avancer(float secondes)
        {
            foreach (Tween t in actifs.ToList())
            {
                t.ecoule += secondes;
                t.Placer(t.ecoule);
                if (t.ecoule < t.duree) continue;
                actifs.Remove(t);
                t.fin?.Invoke();
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 depart = default;
            return DOTween.Jouer(new Tweener(duration, () => depart = target.position, p => target.position = Vector3.Lerp(depart, endValue, p)));
        }

        /// <summary>Shakes the anchored position sideways, vibrato times, back to where it was.</summary>
        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            Vector2 depart = default;
            return DOTween.Jouer(new Tweener(duration, () => depart = target.anchoredPosition, p => target.anchoredPosition =
                new Vector2(depart.x + strength * (fadeOut ? 1 - p : 1) * (float)Math.Sin(p * vibrato * 2 * Math.PI), depart.y)));
        }
    }
}
