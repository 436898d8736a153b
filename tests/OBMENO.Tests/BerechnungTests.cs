/*
 * Unit tests for two calculations. The first is where Berechnung places its bubble for a tilt on
 * the 15 and 30 scales and what size it reports after zoom is toggled. The second is the mean and
 * standard deviations that Position.Mitteln gives for a list of latitude, longitude and height
 * points.
 */
using System.Collections.Generic;
using NUnit.Framework;
using obmeno;
using obmeno.Global.UserControls;

namespace OBMENO.Tests
{
    [TestFixture]
    public class BerechnungTests
    {
        [Test]
        public void Blase_aus_Neigung_auf_Skala_und_Zoom()
        {
            Berechnung _b = new Berechnung();
            _b.SetSize(100, 200, eBackground._15);
            Assert.That(_b.GetBubbleSize(), Is.EqualTo(12));
            // Size 100 with bubble size 12 puts the centre at (44, 44). On the 15 scale, 15
            // reaches x 88, and 30 on the second axis is clamped to the edge at y 0. On the 30
            // scale, 15 lands halfway at 66.
            Assert.That(_b.GetBubblePos(0, 0), Is.EqualTo(new System.Drawing.Point(44, 44)));
            Assert.That(_b.GetBubblePos(15, 0), Is.EqualTo(new System.Drawing.Point(88, 44)));
            Assert.That(_b.GetBubblePos(0, 30), Is.EqualTo(new System.Drawing.Point(44, 0)), "außerhalb der Skala am Rand");

            _b.SetSize(100, 200, eBackground._30);
            Assert.That(_b.GetBubblePos(15, 0), Is.EqualTo(new System.Drawing.Point(66, 44)));

            _b.SetZoom(!_b.GetZoom());
            _b.SetSize();
            Assert.That(_b.GetSize(), Is.EqualTo(200));
        }
    }

    [TestFixture]
    public class MessungTests
    {
        [Test]
        public void Mittel_und_Standardabweichungen()
        {
            // One metre expressed in degrees of latitude on a sphere of radius 6378137 m, so the
            // points lie 1 m either side of 48°. With heights 500 and 502, both expected
            // deviations of √2 match a sample standard deviation with n − 1 in the divisor.
            double _m = 1.0 / (6378137.0 * System.Math.PI / 180.0);
            Position _p = Position.Mitteln(new List<double[]>
            {
                new[] { 48.0 + _m, 11.0, 500.0 },
                new[] { 48.0 - _m, 11.0, 502.0 },
            });
            Assert.That(_p.B, Is.EqualTo(48.0).Within(1e-12));
            Assert.That(_p.L, Is.EqualTo(11.0).Within(1e-12));
            Assert.That(_p.H, Is.EqualTo(501.0).Within(1e-9));
            Assert.That(_p.Std_Lage, Is.EqualTo(System.Math.Sqrt(2)).Within(1e-6));
            Assert.That(_p.Std_Hoehe, Is.EqualTo(System.Math.Sqrt(2)).Within(1e-9));
            Assert.That(Position.Mitteln(new List<double[]>()).B, Is.NaN);
        }
    }
}
