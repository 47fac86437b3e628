/*
 * xUnit tests that pin down the shared game classes: how AnimatedImage moves, turns, bounces,
 * wraps and overlaps; the rectangles a Wall covers; how TimedEvent and GameTimer count ticks; and
 * how Player and PlayerImageArray load pictures. Most tests build an object directly, set its
 * public fields, call one method and read the fields back, so no window or message loop is needed.
 * The two image tests need real files. ProgramRunner.FreshFolder gives them an empty folder, and
 * Windows.Answers supplies the result of any message box and records what was asked.
 */
using System;
using System.Drawing;
using System.IO;
using GameClasses;
using Xunit;

namespace Tests
{
    /// <summary>The rules in 060_GameClasses that the games rest on.</summary>
    public class AnimatedImageRules
    {
        /// <summary>
        /// Every image here is active and kept to a 200 x 100 box at the origin, so the edges lie
        /// at x 0 and 200 and at y 0 and 100. The image size decides when the right or bottom edge
        /// is reached: a 10-wide image at x 190 already touches x 200.
        /// </summary>
        static AnimatedImage Image(int x, int y, int width, int height, int direction = 0) =>
            new AnimatedImage(x, y) { imageWidth = width, imageHeight = height, direction = direction, isActive = true, constraintBox = new Rectangle(0, 0, 200, 100) };

        /// <summary>
        /// Each Animate call moves the image 3 pixels along each axis its direction names, so
        /// diagonals move on both axes. Screen y grows downward, so SOUTH adds 3 to y. Direction 0
        /// moves nothing.
        /// </summary>
        [Theory]
        [InlineData(AnimatedImage.SOUTHWEST, -3, 3)]
        [InlineData(AnimatedImage.SOUTH, 0, 3)]
        [InlineData(AnimatedImage.SOUTHEAST, 3, 3)]
        [InlineData(AnimatedImage.EAST, 3, 0)]
        [InlineData(AnimatedImage.NORTHEAST, 3, -3)]
        [InlineData(AnimatedImage.NORTH, 0, -3)]
        [InlineData(AnimatedImage.NORTHWEST, -3, -3)]
        [InlineData(AnimatedImage.WEST, -3, 0)]
        [InlineData(0, 0, 0)]
        public void AnimateStepsAlongTheDirection(int direction, int dx, int dy)
        {
            var image = Image(50, 50, 10, 10, direction);
            image.Animate();
            Assert.Equal(new Point(50 + dx, 50 + dy), new Point(image.imagePosX, image.imagePosY));
        }

        [Theory]
        [InlineData(7, 3, 2)]
        [InlineData(8, 8, 8)]
        [InlineData(1, -2, 7)]
        [InlineData(3, -3, 8)]
        [InlineData(2, 1, 3)]
        public void RotateDirectionWrapsBothWays(int direction, int increment, int expected)
        {
            // RotateDirection adds the increment and wraps the result into 1..8 in both
            // directions. For example, 7 + 3 = 10 gives 2, 1 - 2 = -1 gives 7, 3 - 3 = 0 gives 8,
            // and 8 + 8 = 16 gives 8.
            var image = Image(0, 0, 1, 1, direction);
            image.RotateDirection(increment);
            Assert.Equal(expected, image.direction);
        }

        [Fact]
        public void ReverseDirectionPairsOpposites()
        {
            // The index is the starting direction and the value is its reverse. Direction 0 stays
            // 0, and every other direction gains 4 and wraps within 1..8, so 1 and 5 swap, as do 2
            // and 6, 3 and 7, and 4 and 8.
            int[] opposite = { 0, 5, 6, 7, 8, 1, 2, 3, 4 };
            for (int d = 0; d <= 8; d++)
            {
                var image = Image(0, 0, 1, 1, d);
                image.ReverseDirection();
                Assert.Equal(opposite[d], image.direction);
            }
        }

        /// <summary>
        /// With 10 x 10 images in the 200 x 100 box, x 0 is the left edge, x 190 the right edge, y
        /// 0 the top and y 90 the bottom. A diagonal flips only the part of its direction that met
        /// the edge, while a straight direction reverses. Deflect returns true when it turned the
        /// image.
        /// </summary>
        [Theory]
        [InlineData(AnimatedImage.SOUTHWEST, 0, 50, AnimatedImage.SOUTHEAST)]   // left edge
        [InlineData(AnimatedImage.SOUTHWEST, 100, 90, AnimatedImage.NORTHWEST)] // bottom
        [InlineData(AnimatedImage.SOUTHEAST, 190, 50, AnimatedImage.SOUTHWEST)] // right edge
        [InlineData(AnimatedImage.SOUTHEAST, 100, 90, AnimatedImage.NORTHEAST)] // bottom
        [InlineData(AnimatedImage.NORTHWEST, 100, 0, AnimatedImage.SOUTHWEST)]  // top
        [InlineData(AnimatedImage.NORTHWEST, 0, 50, AnimatedImage.NORTHEAST)]   // left edge
        [InlineData(AnimatedImage.NORTHEAST, 100, 0, AnimatedImage.SOUTHEAST)]  // top
        [InlineData(AnimatedImage.NORTHEAST, 190, 50, AnimatedImage.NORTHWEST)] // right edge
        [InlineData(AnimatedImage.SOUTH, 100, 90, AnimatedImage.NORTH)]
        [InlineData(AnimatedImage.NORTH, 100, 0, AnimatedImage.SOUTH)]
        [InlineData(AnimatedImage.EAST, 190, 50, AnimatedImage.WEST)]
        [InlineData(AnimatedImage.WEST, 0, 50, AnimatedImage.EAST)]
        public void DeflectTurnsOffEachEdge(int direction, int x, int y, int expected)
        {
            var image = Image(x, y, 10, 10, direction);
            Assert.True(image.Deflect());
            Assert.Equal(expected, image.direction);
        }

        [Fact]
        public void InactiveImagesNeitherDeflectNorMove()
        {
            // The image starts outside the box on purpose, so an active image would be turned or
            // moved here. An inactive one makes all three calls return false and keeps both its
            // direction and its position.
            var image = Image(-5, 500, 10, 10, AnimatedImage.SOUTH);
            image.isActive = false;
            Assert.False(image.Deflect());
            Assert.False(image.ConstrainToBox());
            Assert.False(image.WrapInBox());
            Assert.Equal(AnimatedImage.SOUTH, image.direction);
            Assert.Equal(new Point(-5, 500), new Point(image.imagePosX, image.imagePosY));
        }

        [Fact]
        public void ConstrainToBoxPullsBackAndSaysSo()
        {
            // The 20-wide image at x 195 reaches 215, past the right edge, so it is pulled back to
            // 200 - 20 = 180, and y -4 is raised to 0. The second call returns false because
            // nothing was outside any more.
            var image = Image(195, -4, 20, 10);
            Assert.True(image.ConstrainToBox());
            Assert.Equal(new Point(180, 0), new Point(image.imagePosX, image.imagePosY));
            Assert.False(image.ConstrainToBox());
        }

        [Fact]
        public void RandomizePositionStaysInsideAnOffsetBox()
        {
            var image = Image(0, 0, 20, 10);
            // The box starts at 300, 200, so a random place must be measured from the box origin
            // and leave room for the image: x stays in 300..320 and y in 200..220. Twenty draws
            // give many random results a chance to leave the box.
            image.constraintBox = new Rectangle(300, 200, 40, 30);
            for (int i = 0; i < 20; i++)
            {
                image.RandomizePosition();
                Assert.True(image.constraintBox.Contains(new Rectangle(image.imagePosX, image.imagePosY, 20, 10)));
            }
        }

        [Fact]
        public void WrapInBoxCarriesOverAndSaysSo()
        {
            // At x -1 the image is past the left edge, so it carries over to 200 - 20 = 180. At y
            // 95 its bottom reaches 105, past 100, so it carries over to the top, 0. Once it is
            // back inside, the call returns false.
            var image = Image(-1, 95, 20, 10);
            Assert.True(image.WrapInBox());
            Assert.Equal(new Point(180, 0), new Point(image.imagePosX, image.imagePosY));
            Assert.False(image.WrapInBox());
        }

        [Fact]
        public void TouchingEdgesIntersectAndContain()
        {
            // Edges count as inside. The image covers 10..30 on both axes, so a rectangle starting
            // at 30, 30 overlaps it and one starting at 31 does not. A rectangle from y 0 with
            // height 9 ends at 9 and misses. ContainsPoint accepts both 10 and 30.
            var image = Image(10, 10, 20, 20);
            Assert.True(image.Intersects(30, 30, 5, 5));
            Assert.True(image.Intersects(Image(0, 0, 10, 10)));
            Assert.False(image.Intersects(31, 10, 5, 5));
            Assert.False(image.Intersects(10, 0, 5, 9));
            Assert.True(image.ContainsPoint(30, 30));
            Assert.True(image.ContainsPoint(10, 10));
            Assert.False(image.ContainsPoint(31, 20));
            Assert.False(image.ContainsPoint(20, 9));
        }
    }

    public class WallRules
    {
        [Fact]
        public void WallsRunAlongTheirOrientation()
        {
            // A horizontal wall runs its length along x and uses DEF_THICKNESS for its height. The
            // vertical wall is built with thickness 4 and runs its length along y.
            var horizontal = new Wall(Wall.HORIZONTAL, new Point(100, 50), 200, Color.Red);
            var vertical = new Wall(Wall.VERTICAL, new Point(100, 50), 200, 4, Color.Red);
            Assert.Equal(new Rectangle(100, 50, 200, Wall.DEF_THICKNESS), horizontal.getRectangle());
            Assert.Equal(new Rectangle(100, 50, 4, 200), vertical.getRectangle());

            // The mouse covers y 30..50 and only touches the top of the horizontal wall at y 50,
            // which still counts. At x 95..105 it overlaps the vertical wall's 100..104. Starting
            // at x 105, it lies one pixel past that wall.
            var mouse = new AnimatedImage(250, 30) { imageWidth = 10, imageHeight = 20 };
            Assert.True(horizontal.Intersects(mouse));
            Assert.False(vertical.Intersects(mouse));
            mouse.imagePosX = 95;
            mouse.imagePosY = 240;
            Assert.True(vertical.Intersects(mouse));
            Assert.False(horizontal.Intersects(mouse));
            mouse.imagePosX = 105;
            Assert.False(vertical.Intersects(mouse));
        }
    }

    public class TimerRules
    {
        [Fact]
        public void CountdownRunsOneMoreTimeThanItsCountThenWaitsForReset()
        {
            int runs = 0;
            // Before the first Reset, Tick does not run the action. After a Reset, six ticks run
            // it count + 1 = 3 times, and then the event switches itself off. Another Reset makes
            // the very next tick run it again.
            var e = new TimedEvent(2, (t, o) => runs++);
            e.Tick();
            Assert.Equal(0, runs);
            e.Reset();
            for (int i = 0; i < 6; i++)
                e.Tick();
            Assert.Equal(3, runs);
            Assert.False(e.isActive);
            e.Reset();
            e.Tick();
            Assert.Equal(4, runs);
        }

        [Fact]
        public void GameTimerRunsAnEventEveryStepPlusOneTicks()
        {
            int runs = 0;
            // With step 2 the event runs once every 3 ticks, so 9 ticks give 3 runs. After
            // ChangeStep to 0 it runs on every tick, so 4 more ticks take the total to 7. getEvent
            // returns the same instance that was added under that name.
            var timer = new GameTimer(10);
            var e = new TimedEvent((t, o) => runs++) { isActive = true };
            timer.addEvent(e, 2, "e");
            for (int i = 0; i < 9; i++)
                timer.Tick(null, EventArgs.Empty);
            Assert.Equal(3, runs);
            timer.ChangeStep("e", 0);
            for (int i = 0; i < 4; i++)
                timer.Tick(null, EventArgs.Empty);
            Assert.Equal(7, runs);
            Assert.Same(e, timer.getEvent("e"));
        }
    }

    public class PlayerImageRules
    {
        [Fact]
        public void AMissingPictureIsReportedAndLeavesThePlayerWithoutOne()
        {
            // The fresh, empty folder is made the current directory so the relative media path
            // does not exist. The OK answer ends the "File Not Found!" box. The player is left
            // without image data and with size 0 x 0, but it keeps direction 6.
            Directory.SetCurrentDirectory(ProgramRunner.FreshFolder());
            using (var answers = new Windows.Answers(System.Windows.Forms.DialogResult.OK))
            {
                var player = new Player(@".\media\GUS.bmp", 6);
                Assert.Equal(new[] { "File Not Found!" }, answers.Asked);
                Assert.Null(player.imageData);
                Assert.Equal(new[] { 0, 0, 6 }, new[] { player.imageWidth, player.imageHeight, player.direction });
            }
        }

        /// <summary>
        /// Ship exists only to expose the protected aImages array of a PlayerImageArray built with
        /// 3.
        /// </summary>
        class Ship : PlayerImageArray
        {
            public Ship() : base(3) { }
            public Image[] Images => aImages;
        }

        [Fact]
        public void LoadImagesFillsThePatternAndIgnoresBoundsOutside()
        {
            string folder = ProgramRunner.FreshFolder();
            // Ship0..Ship3 are 5 to 8 pixels wide, so the width of each loaded picture shows which
            // file it came from.
            for (int i = 0; i < 4; i++)
                using (var b = new Bitmap(5 + i, 5))
                    b.Save(Path.Combine(folder, "Ship" + i + ".bmp"));
            var ship = new Ship();
            // %% in the pattern stands for the index. A range that reaches 3 loads nothing at all,
            // while range 1..2 fills slots 1 and 2 with Ship1 (6 wide) and Ship2 (7 wide) and
            // leaves slot 0 empty.
            ship.LoadImages(folder + "/Ship%%.bmp", 1, 3);
            Assert.All(ship.Images, Assert.Null);
            ship.LoadImages(folder + "/Ship%%.bmp", 1, 2);
            Assert.Null(ship.Images[0]);
            Assert.Equal(6, ship.Images[1].Width);
            Assert.Equal(7, ship.Images[2].Width);
        }
    }
}
