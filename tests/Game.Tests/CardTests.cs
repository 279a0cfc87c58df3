// Jobs of the card-squeeze widget (card.cs), which no scene holds: dealt from its layout, then pressed, pulled,
// released and turned as a person would, through the example's card commands.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives one card widget through text commands sent with Do, checking which of its images are
/// active after each step and counting its CardFlipped events. Deal creates the card and adds a
/// listener that records the number of flips and the card number of the latest one. Each test then
/// presses, drags, releases, rotates or flips the card, letting animations settle with Host.RunFor
/// or Until before it asserts. FaceUp is the shared end check for a revealed card.
/// </summary>
public class CardTests : JobTest
{
    /// <summary>
    /// Counts CardFlipped events heard by every listener added in Deal. Deal never resets it, so a
    /// test that deals a second card sets it back to zero itself.
    /// </summary>
    int flips;
    /// <summary>
    /// Card number carried by the latest CardFlipped event. Tests compare it with the dealt number
    /// to show that the event reports the right card.
    /// </summary>
    uint flipped;

    /// <summary>
    /// The command must answer that the card lies face down before the card is looked up.
    /// FindObjectOfType returns a single card, so only one card may exist at a time; the two-card
    /// test destroys the first card before dealing again.
    /// </summary>
    card Deal(uint number)
    {
        Assert.Equal("card " + number + " dealt face down", Do("card " + number));
        card dealt = Object.FindObjectOfType<card>();
        dealt.CardFlipped.AddListener(n => { flips++; flipped = n; });
        return dealt;
    }

    static bool Shown(Image image)
    {
        // Uses activeInHierarchy, so an image counts as hidden when it or any of its parents is
        // inactive.
        return image.gameObject.activeInHierarchy;
    }

    static void FaceUp(card face, string sprite)
    {
        Assert.True(Shown(face.cardFrontImage));
        Assert.Equal(sprite, face.cardFrontImage.sprite.name);
        Assert.False(Shown(face.cardBackImage));
        Assert.False(Shown(face.dragBar) || Shown(face.cornerBLDragBar) || Shown(face.cornerBRDragBar));
        // A face-up card must refuse a bottom drag: the command answers with its refusal instead
        // of grabbing a bar.
        Assert.Equal("no bottom bar to drag", Do("drag 0 -150"));
    }

    [Fact]
    public void PullingTheBottomBarPastTheFlippingPointTurnsTheCardFaceUp()
    {
        card squeezed = Deal(7);
        // A freshly dealt card shows its back with the bottom and lower-left arrows, and its front
        // stays hidden.
        Assert.True(Shown(squeezed.cardBackImage) && Shown(squeezed.bArrow) && Shown(squeezed.lbArrow));
        Assert.False(Shown(squeezed.cardFrontImage));

        // Pressing at y -150 grabs the bottom bar, and dragging to y 0 holds the card half way,
        // below the flipping point.
        Do("drag 0 -150");
        Do("drag 0 0");
        Host.RunFor(1f);
        // Half way up the card: folded open in both hands, sized from this card's width, not flipped yet.
        Assert.True(Shown(squeezed.cardFrontImage) && Shown(squeezed.handLeft) && Shown(squeezed.handRight));
        Assert.Equal(100f, squeezed.handLeft.rectTransform.sizeDelta.x);
        Assert.Equal(100f, squeezed.handLeft.rectTransform.sizeDelta.y);
        Assert.Equal(0, flips);

        // Dragging on to y 100 passes the flipping point. Until waits for the event, and the extra
        // half second shows that no second flip follows.
        Do("drag 0 100");
        Until(() => flips > 0, "the flip");
        Host.RunFor(0.5f);
        Assert.Equal(1, flips);
        Assert.Equal(7u, flipped);
        Assert.False(Shown(squeezed.handLeft));
        FaceUp(squeezed, "Card_7");
    }

    [Fact]
    public void ReleasedBelowTheFlippingPointTheCardFallsBackAndCanBePulledAgainByACorner()
    {
        card squeezed = Deal(3);
        // The card is dragged to y 50, short of the flipping point, and then released.
        Do("drag 0 -150");
        Do("drag 0 50");
        Host.RunFor(1f);
        Assert.True(Shown(squeezed.cardFrontImage));
        // After release the card falls back face down, and the rotate bar and bottom arrow become
        // available again.
        Do("release");
        Assert.False(Shown(squeezed.cardFrontImage));
        Assert.True(Shown(squeezed.cardBackImage) && Shown(squeezed.rotateBar) && Shown(squeezed.bArrow));
        Assert.Equal(0, flips);

        // The "left" press at x -100 grabs the lower-left corner, which shows only the left hand.
        // The corner drag to (-40, 80) then turns the card.
        Do("drag -100 -150 left");
        Assert.True(Shown(squeezed.handLeft) && !Shown(squeezed.handRight));
        Do("drag -40 80");
        Until(() => flips > 0, "the flip");
        Assert.Equal(3u, flipped);
        FaceUp(squeezed, "Card_3");
    }

    [Fact]
    public void ACornerFlungPastTheFarSideFlipsTheCardOnce()
    {
        card squeezed = Deal(9);
        Do("drag -100 -150 left");
        // The corner is flung to (300, 200), far past the right side. The count must still end at
        // exactly one flip.
        Do("drag 300 200");
        Until(() => flips > 0, "the flip");
        Host.RunFor(0.5f);
        Assert.Equal(1, flips);
        FaceUp(squeezed, "Card_9");

        // Destroy completes at the end of a frame, so one step runs before the next Deal;
        // otherwise FindObjectOfType could still return the old card.
        Object.Destroy(squeezed.gameObject);
        Host.Step(0.05f);
        flips = 0;
        squeezed = Deal(10);
        // The mirror case: the lower-right corner is flung to the far left.
        Do("drag 100 -150 right");
        Do("drag -300 200");
        Until(() => flips > 0, "the flip");
        Host.RunFor(0.5f);
        Assert.Equal(1, flips);
        Assert.Equal(10u, flipped);
    }

    [Fact]
    public void TurnedSidewaysTheCardIsPulledByItsSidewaysBars()
    {
        card squeezed = Deal(12);
        // CardPanel is the child whose rotation shows the sideways turn.
        Transform panel = squeezed.transform.Find("CardPanel");
        Do("rotate");
        Host.RunFor(1f);
        // rotation.z is the z component of the quaternion. A quarter turn about z gives sin 45°,
        // about 0.707, and turning back gives about 0.
        Assert.InRange(panel.rotation.z, 0.70f, 0.71f);
        Assert.True(Shown(squeezed.horisontalDragBar) && Shown(squeezed.hbArrow) && Shown(squeezed.hrbArrow));
        Assert.False(Shown(squeezed.dragBar) || Shown(squeezed.lbArrow) || Shown(squeezed.bArrow));
        Do("rotate");
        Host.RunFor(1f);
        Assert.InRange(panel.rotation.z, -0.01f, 0.01f);
        Assert.True(Shown(squeezed.dragBar) && !Shown(squeezed.horisontalDragBar));

        Do("rotate");
        Do("drag -150 -100 left");
        // While the card is turned, a left press uses the sideways hand, not the upright one.
        Assert.True(Shown(squeezed.handLeftHor) && !Shown(squeezed.handLeft));
        Do("drag -120 60");
        Until(() => flips > 0, "the flip");
        Assert.Equal(12u, flipped);
        // After the flip the rotate command finds no bar, so a revealed card can no longer be
        // turned.
        Assert.Equal("no rotate bar", Do("rotate"));
        Assert.True(Shown(squeezed.cardFrontImage) && !Shown(squeezed.horisontalDragBar));
    }

    [Fact]
    public void InstaFlipRevealsTheCardAtOnce()
    {
        card squeezed = Deal(51);
        // The flip command reveals the card at once: no frames are run, yet the count is already 1
        // and the rotate bar is gone.
        Do("flip");
        Assert.Equal(1, flips);
        Assert.Equal(51u, flipped);
        Assert.False(Shown(squeezed.rotateBar));
        FaceUp(squeezed, "Card_51");
    }
}
