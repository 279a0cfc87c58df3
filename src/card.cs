/*
 * Animates a playing card being peeled up by a pointer drag to reveal its face, with the card
 * either upright or turned 90 degrees. init must run first: it reads the canvas scale, sizes and
 * places every image around the given centre, and leaves only the back and its drag bars showing.
 * A MouseDrag entry point sets pageDragging, the drag mode and the start point f. While
 * pageDragging is set, Update calls updateCard, which eases f toward the pointer and passes it to
 * one of six fold methods chosen by hPosition and mode. Past a threshold these call
 * releaseCard(true) and raise CardFlipped; MouseRelease flips the card back.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// With this attribute, Unity also calls Awake, Update and the other messages in the editor outside
/// Play mode, so Update's rotation easing can run there as well.
/// </summary>
[ExecuteInEditMode]
public class card : MonoBehaviour
{
	private void Awake()
	{
	}

	private void OnDestroy()
	{
	}

	/// <summary>
	/// Every size and position below derives from the centre, the card size and the canvas scale
	/// read here, so init has to run before any drag method. _handSize and _fingerSize are
	/// fractions of the card width. _cardNumber selects the face sprite and is later passed to
	/// CardFlipped.
	/// </summary>
	public void init(uint _cardNumber, float _cardCenterXPosition, float _cardCenterYPosition, float _realCardWidth, float _realCardHeight, float _handSize, float _fingerSize, uint _flippingPoint)
	{
		// Clamped to 50..100 so that flippingPoint - 50U in the release thresholds cannot wrap
		// around as an unsigned value. For example, 30 becomes 50 and 120 becomes 100.
		this.flippingPoint = _flippingPoint;
		if (this.flippingPoint < 50U)
		{
			this.flippingPoint = 50U;
		}
		if (this.flippingPoint > 100U)
		{
			this.flippingPoint = 100U;
		}
		// The card always starts upright, whatever the field's default, and no drag is in
		// progress.
		this.hPosition = false;
		this.pageDragging = false;
		// Rotations are cleared before any world positions are set, so offsets from the centre
		// land along the card's unrotated axes.
		this.rotationVector = new Vector3(0f, 0f, 0f);
		this.CardPanel.transform.rotation = Quaternion.Euler(this.rotationVector);
		this.horisontalDragBar.transform.rotation = Quaternion.Euler(this.rotationVector);
		this.horisontalCornerBLDragBar.transform.rotation = Quaternion.Euler(this.rotationVector);
		this.horisontalCornerBRDragBar.transform.rotation = Quaternion.Euler(this.rotationVector);
		// Upright arrows are shown (left and bottom) along with the landscape right and bottom
		// arrows. flipBack restores the same pattern for whichever orientation is current.
		this.CardPanel.gameObject.SetActive(true);
		this.lbArrow.gameObject.SetActive(true);
		this.rbArrow.gameObject.SetActive(false);
		this.bArrow.gameObject.SetActive(true);
		this.hlbArrow.gameObject.SetActive(false);
		this.hrbArrow.gameObject.SetActive(true);
		this.hbArrow.gameObject.SetActive(true);
		// Canvas scale converts unscaled card units into world units. For example, with a scale of
		// 0.01, a centre x of 200 gives constXPosition 2 and a card width of 150 gives
		// scaledCardWidth 1.5.
		this.scaleFactor = this.canvas.transform.localScale;
		this.globalConstXPosition = _cardCenterXPosition;
		this.globalConstYPosition = _cardCenterYPosition;
		this.constXPosition = _cardCenterXPosition * this.scaleFactor.x;
		this.constYPosition = _cardCenterYPosition * this.scaleFactor.y;
		this.currentCardNumber = _cardNumber;
		this.handSizeInCardWidth = _handSize;
		// currentCardNumber must be a valid index into cardsDeck; an out-of-range number throws
		// here before the rest of the layout is done.
		this.cardFrontImage.sprite = this.cardsDeck[(int)this.currentCardNumber];
		this.scaledCardWidth = _realCardWidth * this.scaleFactor.x;
		this.scaledCardHeight = _realCardHeight * this.scaleFactor.y;
		this.realCardWidth = _realCardWidth;
		this.realCardHeight = _realCardHeight;
		// Centred pivots make each of these images' position equal to the card centre when they
		// are placed at constX/constYPosition.
		this.cardFrontImage.rectTransform.pivot = new Vector2(0.5f, 0.5f);
		this.frontClippingPlane.rectTransform.pivot = new Vector2(0.5f, 0.5f);
		this.backClippingPlane.rectTransform.pivot = new Vector2(0.5f, 0.5f);
		this.cardBackImage.rectTransform.pivot = new Vector2(0.5f, 0.5f);
		this.shadowBottom.rectTransform.pivot = new Vector2(0.5f, 0f);
		this.shadowHorisontal.rectTransform.pivot = new Vector2(0.5f, 0f);
		// Hand pivots sit off-centre, so the point of the hand image that lands on the drag point
		// is a grip spot rather than the image's middle. The left and right pivots mirror each
		// other about 0.5.
		this.handLeft.rectTransform.pivot = new Vector2(0.79f, 0.6f);
		this.handRight.rectTransform.pivot = new Vector2(0.21f, 0.6f);
		this.handLeftHor.rectTransform.pivot = new Vector2(0.77f, 0.6f);
		this.handRightHor.rectTransform.pivot = new Vector2(0.23f, 0.6f);
		// cardWidth and cardHeight are set here, before the hand sizes and every size below that
		// is derived from them.
		this.cardHeight = this.realCardHeight;
		this.cardWidth = this.realCardWidth;
		// Hands are square with a side of cardWidth * handSizeInCardWidth. For example, a width of
		// 200 and a hand size of 0.5 give 100 by 100.
		this.handLeft.rectTransform.sizeDelta = new Vector2(this.cardWidth * this.handSizeInCardWidth, this.cardWidth * this.handSizeInCardWidth);
		this.handRight.rectTransform.sizeDelta = new Vector2(this.cardWidth * this.handSizeInCardWidth, this.cardWidth * this.handSizeInCardWidth);
		this.handLeftHor.rectTransform.sizeDelta = new Vector2(this.cardWidth * this.handSizeInCardWidth, this.cardWidth * this.handSizeInCardWidth);
		this.handRightHor.rectTransform.sizeDelta = new Vector2(this.cardWidth * this.handSizeInCardWidth, this.cardWidth * this.handSizeInCardWidth);
		this.fingerLeft.rectTransform.pivot = new Vector2(0.3f, 1f);
		this.fingerRight.rectTransform.pivot = new Vector2(0.7f, 1f);
		this.fingerRightHor.rectTransform.pivot = new Vector2(0.6f, 0.9f);
		this.fingerLeftHor.rectTransform.pivot = new Vector2(0.4f, 0.9f);
		// Passing true keeps each finger's world pose. The fingers then become children of the
		// front image and move and turn with it during a fold.
		this.fingerRight.transform.SetParent(this.cardFrontImage.transform, true);
		this.fingerLeft.transform.SetParent(this.cardFrontImage.transform, true);
		this.fingerRightHor.transform.SetParent(this.cardFrontImage.transform, true);
		this.fingerLeftHor.transform.SetParent(this.cardFrontImage.transform, true);
		this.CardPanel.transform.position = new Vector2(this.constXPosition, this.constYPosition);
		this.CardPanel.sizeDelta = new Vector2(this.cardWidth, this.cardHeight);
		this.cardFrontImage.rectTransform.sizeDelta = new Vector2(this.cardWidth, this.cardHeight);
		this.cardFrontImage.transform.position = new Vector2(this.constXPosition, this.constYPosition);
		this.frontClippingPlane.rectTransform.sizeDelta = new Vector2(this.cardWidth, this.cardHeight);
		this.frontClippingPlane.transform.position = new Vector2(this.constXPosition, this.constYPosition);
		// The bottom shadow is a strip a quarter of the card height. The fold methods later widen
		// it to five card widths so it spans the whole fold line.
		this.shadowBottom.rectTransform.sizeDelta = new Vector2(this.cardWidth, this.cardHeight / 4f);
		this.shadowHorisontal.rectTransform.sizeDelta = new Vector2(this.cardWidth / 4f, this.cardHeight);
		// Finger height is width / 1.65. For example, a card width of 200 and a finger size of 0.3
		// give 60 by about 36.4.
		this.fingerLeft.rectTransform.sizeDelta = new Vector2(this.cardWidth * _fingerSize, this.cardWidth * _fingerSize / 1.65f);
		this.fingerRight.rectTransform.sizeDelta = new Vector2(this.cardWidth * _fingerSize, this.cardWidth * _fingerSize / 1.65f);
		this.fingerRightHor.rectTransform.sizeDelta = new Vector2(this.cardWidth * _fingerSize, this.cardWidth * _fingerSize / 1.65f);
		this.fingerLeftHor.rectTransform.sizeDelta = new Vector2(this.cardWidth * _fingerSize, this.cardWidth * _fingerSize / 1.65f);
		this.fingerSizeInCardWidth = _fingerSize;
		this.fingerLeft.rectTransform.sizeDelta = new Vector2(this.cardWidth * _fingerSize, this.cardWidth * _fingerSize / 1.65f);
		this.fingerRightHor.rectTransform.sizeDelta = new Vector2(this.cardWidth * _fingerSize, this.cardWidth * _fingerSize / 1.65f);
		this.dragBar.gameObject.SetActive(true);
		this.dragBar.rectTransform.pivot = new Vector2(0.5f, 0.5f);
		// The bottom drag bar is a hit area half the card width and a quarter of its height. It
		// sits on the bottom edge's centre, straddling that edge.
		this.dragBar.rectTransform.sizeDelta = new Vector2(this.cardWidth / 2f, this.cardHeight / 4f);
		this.dragBar.rectTransform.anchoredPosition = new Vector3(0f, 0f, 0f);
		// Positions are set in world units, then SetParent keeps that world position while moving
		// the bar under CardPanel, so the bar turns with the panel.
		this.dragBar.transform.position = new Vector2(this.constXPosition, this.constYPosition - this.scaledCardHeight / 2f);
		this.dragBar.transform.SetParent(this.CardPanel);
		this.cornerBLDragBar.gameObject.SetActive(true);
		this.cornerBLDragBar.rectTransform.pivot = new Vector2(0.5f, 0.5f);
		this.cornerBLDragBar.rectTransform.sizeDelta = new Vector2(this.cardWidth / 2f, this.cardHeight / 4f);
		// The corner bars sit on the bottom-left and bottom-right corners, each centred on its
		// corner.
		this.cornerBLDragBar.transform.position = new Vector2(this.constXPosition - this.scaledCardWidth / 2f, this.constYPosition - this.scaledCardHeight / 2f);
		this.cornerBLDragBar.transform.SetParent(this.CardPanel);
		this.cornerBRDragBar.gameObject.SetActive(true);
		this.cornerBRDragBar.rectTransform.pivot = new Vector2(0.5f, 0.5f);
		this.cornerBRDragBar.rectTransform.sizeDelta = new Vector2(this.cardWidth / 2f, this.cardHeight / 4f);
		this.cornerBRDragBar.transform.position = new Vector2(this.constXPosition + this.scaledCardWidth / 2f, this.constYPosition - this.scaledCardHeight / 2f);
		this.cornerBRDragBar.transform.SetParent(this.CardPanel);
		// Landscape bars are turned -90 degrees and get swapped width and height, so they match
		// the upright bars once the panel itself turns 90 degrees.
		Vector3 sidewaysRotation = new Vector3(0f, 0f, -90f);
		this.horisontalDragBar.rectTransform.pivot = new Vector2(0.5f, 0.5f);
		this.shadowHorisontal.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
		this.horisontalDragBar.transform.rotation = Quaternion.Euler(sidewaysRotation);
		this.horisontalDragBar.rectTransform.sizeDelta = new Vector2(this.cardHeight / 2f, this.cardWidth / 2f);
		// Placed on the card's left edge, which lies along the bottom once OnRotate turns the
		// panel by +90 degrees.
		this.horisontalDragBar.transform.position = new Vector2(this.constXPosition - this.scaledCardWidth / 2f, this.constYPosition);
		this.horisontalDragBar.transform.SetParent(this.CardPanel);
		this.horisontalCornerBLDragBar.rectTransform.pivot = new Vector2(0.5f, 0.5f);
		this.horisontalCornerBLDragBar.transform.rotation = Quaternion.Euler(sidewaysRotation);
		this.horisontalCornerBLDragBar.rectTransform.sizeDelta = new Vector2(this.cardHeight / 2f, this.cardWidth / 2f);
		this.horisontalCornerBLDragBar.transform.position = new Vector2(this.constXPosition - this.scaledCardWidth / 2f, this.constYPosition - this.scaledCardHeight / 2f);
		this.horisontalCornerBLDragBar.transform.SetParent(this.CardPanel);
		this.horisontalCornerBRDragBar.rectTransform.pivot = new Vector2(0.5f, 0.5f);
		this.horisontalCornerBRDragBar.transform.rotation = Quaternion.Euler(sidewaysRotation);
		this.horisontalCornerBRDragBar.rectTransform.sizeDelta = new Vector2(this.cardHeight / 2f, this.cardWidth / 2f);
		this.horisontalCornerBRDragBar.transform.position = new Vector2(this.constXPosition - this.scaledCardWidth / 2f, this.constYPosition + this.scaledCardHeight / 2f);
		this.horisontalCornerBRDragBar.transform.SetParent(this.CardPanel);
		// The back is centred in the panel: anchoredPosition is zeroed after reparenting so it
		// sits on the panel's anchor point.
		this.cardBackImage.gameObject.SetActive(true);
		this.cardBackImage.rectTransform.sizeDelta = new Vector2(this.cardWidth, this.cardHeight);
		this.cardBackImage.transform.position = new Vector2(this.constXPosition, this.constYPosition);
		this.backClippingPlane.transform.position = new Vector2(this.constXPosition, this.constYPosition);
		this.backClippingPlane.rectTransform.sizeDelta = new Vector2(this.cardWidth, this.cardHeight);
		this.backClippingPlane.transform.SetParent(this.CardPanel);
		this.cardBackImage.transform.SetParent(this.CardPanel);
		this.cardBackImage.rectTransform.anchoredPosition = new Vector3(0f, 0f, 0f);
		this.rotateBar.rectTransform.pivot = new Vector2(0.5f, 0.5f);
		this.rotateBar.transform.position = new Vector2(this.constXPosition, this.constYPosition);
		this.rotateBar.transform.SetParent(this.CardPanel);
		this.rotateBar.gameObject.SetActive(true);
		// Start state: only the back, the rotate bar and the upright drag bars are showing. Front,
		// shadows, hands, fingers and the landscape bars appear only as modes need them.
		this.cardFrontImage.gameObject.SetActive(false);
		this.shadowBottom.gameObject.SetActive(false);
		this.shadowHorisontal.gameObject.SetActive(false);
		this.fingerLeft.gameObject.SetActive(false);
		this.fingerRight.gameObject.SetActive(false);
		this.fingerRightHor.gameObject.SetActive(false);
		this.fingerLeftHor.gameObject.SetActive(false);
		this.horisontalDragBar.gameObject.SetActive(false);
		this.horisontalCornerBLDragBar.gameObject.SetActive(false);
		this.horisontalCornerBRDragBar.gameObject.SetActive(false);
		this.handLeft.gameObject.SetActive(false);
		this.handRight.gameObject.SetActive(false);
		this.handLeftHor.gameObject.SetActive(false);
		this.handRightHor.gameObject.SetActive(false);
		this.cardBackImage.transform.rotation = Quaternion.Euler(this.rotationVector);
		this.cardFrontImage.transform.rotation = Quaternion.Euler(this.rotationVector);
		this.frontClippingPlane.transform.rotation = Quaternion.Euler(this.rotationVector);
		this.backClippingPlane.transform.rotation = Quaternion.Euler(this.rotationVector);
		this.shadowBottom.transform.rotation = Quaternion.Euler(this.rotationVector);
		this.dragBar.transform.rotation = Quaternion.Euler(this.rotationVector);
		this.cornerBLDragBar.transform.rotation = Quaternion.Euler(this.rotationVector);
		this.cornerBRDragBar.transform.rotation = Quaternion.Euler(this.rotationVector);
		this.handLeft.transform.rotation = Quaternion.Euler(this.rotationVector);
		this.handRight.transform.rotation = Quaternion.Euler(this.rotationVector);
		// Used by Update as a Lerp rate. At 60 frames per second, 20 * 1/60 moves the panel about
		// a third of the remaining angle each frame.
		this.rotateSpeed = 20;
		// Earlier siblings draw first in Unity UI, so the back is drawn beneath the other children
		// of CardPanel.
		this.cardBackImage.rectTransform.SetAsFirstSibling();
	}

	private void Start()
	{
	}

	/// <summary>
	/// Converts a screen point to world units with Camera.main, not the mainCamera field, then
	/// divides by the canvas scale. The result is in the same unscaled units as
	/// globalConstX/YPosition, which the drag methods compare it against.
	/// </summary>
	public Vector2 transformPoint(Vector2 global)
	{
		return (Vector2)Camera.main.ScreenToWorldPoint(global) / (Vector2)this.scaleFactor;
	}

	/// <summary>
	/// A drag takes over each frame. Otherwise the panel eases toward rotationVector, which
	/// OnRotate switches between 0 and 90 degrees.
	/// </summary>
	private void Update()
	{
		if (this.pageDragging)
		{
			this.updateCard();
		}
		else
		{
			// The factor is rarely 1, so the panel approaches the target smoothly rather than
			// snapping. A frame of 0.05 s gives a factor of 1 and reaches the target at once.
			this.CardPanel.transform.rotation = Quaternion.Lerp(this.CardPanel.transform.rotation, Quaternion.Euler(this.rotationVector), Time.deltaTime * this.rotateSpeed);
		}
	}

	/// <summary>
	/// Upright lift from the bottom edge with both hands. The drag point is pinned to the left
	/// edge, so only its height drives the fold.
	/// </summary>
	private void DragCardToPointByTwoHands(Vector2 t)
	{
		this.handLeft.gameObject.SetActive(true);
		this.handRight.gameObject.SetActive(true);
		this.handLeftHor.gameObject.SetActive(false);
		this.handRightHor.gameObject.SetActive(false);
		this.fingerLeft.gameObject.SetActive(true);
		this.fingerRight.gameObject.SetActive(true);
		this.cardBackImage.transform.rotation = Quaternion.Euler(this.rotationVector);
		this.cardFrontImage.transform.rotation = Quaternion.Euler(this.rotationVector);
		this.frontClippingPlane.transform.rotation = Quaternion.Euler(this.rotationVector);
		this.backClippingPlane.transform.rotation = Quaternion.Euler(this.rotationVector);
		this.shadowBottom.transform.rotation = Quaternion.Euler(this.rotationVector);
		this.handLeft.transform.rotation = Quaternion.Euler(this.rotationVector);
		this.handRight.transform.rotation = Quaternion.Euler(this.rotationVector);
		// With t.x pinned to the left edge, xDelta is always 0. Clamping t.y to the bottom edge
		// keeps yDelta at 0 or more.
		t.x = this.globalConstXPosition - this.cardWidth / 2f;
		if (t.y < this.globalConstYPosition - this.cardHeight / 2f)
		{
			t.y = this.globalConstYPosition - this.cardHeight / 2f;
		}
		this.xDelta = t.x - (this.globalConstXPosition - this.cardWidth / 2f);
		this.yDelta = t.y - (this.globalConstYPosition - this.cardHeight / 2f);
		if (this.yDelta < this.xDelta)
		{
			t.y = this.globalConstYPosition - this.cardHeight / 2f + this.xDelta;
			this.yDelta = this.xDelta;
		}
		// While nothing is lifted the front stays hidden, so no sliver of face shows at the edge.
		if (this.yDelta > 0f)
		{
			this.cardFrontImage.gameObject.SetActive(true);
		}
		else
		{
			this.cardFrontImage.gameObject.SetActive(false);
		}
		// With a bottom-centre pivot and ten times the card's size, the plane's bottom edge acts
		// as the fold line. Its area easily covers the card at any fold angle.
		this.frontClippingPlane.rectTransform.pivot = new Vector2(0.5f, 0f);
		this.frontClippingPlane.rectTransform.sizeDelta = new Vector2(this.cardWidth * 10f, this.cardHeight * 10f);
		this.cardFrontImage.rectTransform.pivot = new Vector2(0f, 1f);
		this.cardFrontImage.transform.position = t * this.scaleFactor;
		// 57.29578 converts radians to degrees. At the exact corner, Atan2(0, 0) returns 0, and
		// that case is treated as a straight vertical lift of 90 degrees.
		this.Arad = Mathf.Atan2(this.yDelta, this.xDelta);
		this.A = this.Arad * 57.29578f;
		if (this.A == 0f)
		{
			this.A = 90f;
		}
		// Fold rotations: the front turns by 2A - 180 (its mirror across the fold) and the clip
		// plane by half that, so the plane lies along the fold. With A = 90 both are 0.
		Vector3 euler = new Vector3(0f, 0f, 2f * this.A - 180f);
		Vector3 euler2 = new Vector3(0f, 0f, (2f * this.A - 180f) / 2f);
		// radius2 = r / (2 sin A) is the height on the left edge where the perpendicular bisector
		// of the corner-to-point segment crosses it. Since r = yDelta / sin A, this equals r * r /
		// (2 * yDelta). For xDelta 30 and yDelta 40, r = 50, sin A = 0.8 and radius2 = 31.25. A
		// pure lift of 100 folds at 50.
		this.radius1 = Mathf.Sqrt(this.xDelta * this.xDelta + this.yDelta * this.yDelta);
		if (this.radius1 != 0f)
		{
			this.radius2 = this.radius1 / (2f * Mathf.Sin(this.Arad));
		}
		else
		{
			this.radius2 = 0f;
		}
		this.backClippingPlane.rectTransform.pivot = new Vector2(0.5f, 1f);
		// radius2 is in unscaled units, so it is multiplied by the scale to place the fold above
		// the bottom-left corner in world units.
		this.frontClippingPlane.transform.position = new Vector2(this.constXPosition - this.scaledCardWidth / 2f, this.constYPosition - this.scaledCardHeight / 2f + this.radius2 * this.scaleFactor.x);
		this.frontClippingPlane.transform.rotation = Quaternion.Euler(euler2);
		this.cardFrontImage.transform.rotation = Quaternion.Euler(euler);
		// One hand on each side edge at the drag height.
		this.handLeft.transform.position = new Vector2(this.constXPosition - this.scaledCardWidth / 2f, t.y * this.scaleFactor.y);
		this.handRight.transform.position = new Vector2(this.constXPosition + this.scaledCardWidth / 2f, t.y * this.scaleFactor.y);
		this.shadowBottom.rectTransform.pivot = new Vector2(0.5f, 0f);
		this.shadowBottom.gameObject.SetActive(true);
		this.shadowHorisontal.gameObject.SetActive(false);
		// The shadow starts at the fold point on the left edge and is turned with the clip plane,
		// so it runs along the fold line.
		this.shadowBottom.transform.position = new Vector2(this.globalConstXPosition - this.cardWidth / 2f, this.globalConstYPosition - this.cardHeight / 2f + this.radius2) * this.scaleFactor;
		this.shadowBottom.rectTransform.sizeDelta = new Vector2(this.cardWidth * 5f, this.cardHeight / 4f);
		this.shadowBottom.transform.rotation = Quaternion.Euler(euler2);
		this.cardBackImage.rectTransform.pivot = new Vector2(0.5f, 1f);
		// The back is pivoted at its top centre and pinned to the card's top edge. Changes to the
		// clip plane below do not shift where it hangs.
		this.cardBackImage.transform.position = new Vector2(this.constXPosition, this.constYPosition + this.scaledCardHeight / 2f);
		this.cardBackImage.transform.rotation = Quaternion.Euler(this.rotationVector);
		// The front and back move under the clip plane with their world pose kept. The back is
		// then ordered first so the lifted front draws over it.
		this.cardFrontImage.transform.SetParent(this.frontClippingPlane.transform, true);
		this.cardBackImage.transform.SetParent(this.frontClippingPlane.transform, true);
		this.cardBackImage.transform.SetAsFirstSibling();
		if (t.x >= this.globalConstXPosition + this.cardHeight / 2f)
		{
			this.releaseCard(true);
		}
		// Flip height: centre + cardHeight * (flippingPoint - 50) / 100. With a height of 200,
		// flippingPoint 50 flips at the centre, 75 at 50 above it, and 100 at the top edge.
		// Crossing it ends the drag with a forward flip.
		if (t.y >= this.globalConstYPosition + this.cardHeight * (this.flippingPoint - 50U) / 100f)
		{
			this.releaseCard(true);
		}
	}

	/// <summary>
	/// Landscape version of the two-hand lift. It uses the same geometry with card width and height
	/// swapped, because the card lies turned 90 degrees.
	/// </summary>
	private void HorisontalDragCardToPointWithTwoHands(Vector2 t)
	{
		// Pinned to the left edge of the landscape card, half its height left of centre. xDelta is
		// therefore always 0.
		t.x = this.globalConstXPosition - this.cardHeight / 2f;
		if (t.y < this.globalConstYPosition - this.cardWidth / 2f)
		{
			t.y = this.globalConstYPosition - this.cardWidth / 2f;
		}
		this.xDelta = t.x - (this.globalConstXPosition - this.cardHeight / 2f);
		this.yDelta = t.y - (this.globalConstYPosition - this.cardWidth / 2f);
		if (this.yDelta < this.xDelta)
		{
			t.y = this.globalConstYPosition - this.cardWidth / 2f + this.xDelta;
			this.yDelta = this.xDelta;
		}
		this.handLeft.gameObject.SetActive(false);
		this.handRight.gameObject.SetActive(false);
		this.handLeftHor.gameObject.SetActive(true);
		this.handRightHor.gameObject.SetActive(true);
		this.fingerRightHor.gameObject.SetActive(true);
		this.fingerLeftHor.gameObject.SetActive(true);
		this.cardFrontImage.rectTransform.pivot = new Vector2(1f, 1f);
		this.cardFrontImage.transform.position = t * this.scaleFactor;
		if (this.yDelta > 0f)
		{
			this.cardFrontImage.gameObject.SetActive(true);
		}
		else
		{
			this.cardFrontImage.gameObject.SetActive(false);
		}
		this.frontClippingPlane.rectTransform.pivot = new Vector2(0.5f, 0f);
		this.frontClippingPlane.rectTransform.sizeDelta = new Vector2(this.cardHeight * 10f, this.cardWidth * 10f);
		this.frontClippingPlane.transform.position = t * this.scaleFactor;
		this.backClippingPlane.rectTransform.pivot = new Vector2(0.5f, 1f);
		float angleRad = Mathf.Atan2(this.yDelta, this.xDelta);
		float angleDeg = angleRad * 57.29578f;
		if (angleDeg == 0f)
		{
			angleDeg = 90f;
		}
		Vector3 euler = new Vector3(0f, 0f, 2f * angleDeg - 180f);
		Vector3 euler2 = new Vector3(0f, 0f, (2f * angleDeg - 180f) / 2f);
		this.radius1 = Mathf.Sqrt(this.xDelta * this.xDelta + this.yDelta * this.yDelta);
		if (this.radius1 != 0f)
		{
			this.radius2 = this.radius1 / (2f * Mathf.Sin(angleRad));
		}
		else
		{
			this.radius2 = 0f;
		}
		// In landscape mode the fold point is placed in unscaled units and the whole vector is
		// multiplied by the scale. In upright mode only radius2 is scaled.
		this.frontClippingPlane.transform.position = new Vector2(this.globalConstXPosition - this.cardHeight / 2f, this.globalConstYPosition - this.cardWidth / 2f + this.radius2) * this.scaleFactor;
		this.handLeftHor.transform.rotation = Quaternion.Euler(euler);
		this.handRightHor.transform.rotation = Quaternion.Euler(euler);
		this.handLeftHor.transform.position = new Vector2(this.constXPosition - this.scaledCardHeight / 2f, t.y * this.scaleFactor.y);
		this.handRightHor.transform.position = new Vector2(this.constXPosition + this.scaledCardHeight / 2f, t.y * this.scaleFactor.y);
		// The extra 90 degrees matches the front image to the landscape card, whose face is turned
		// a quarter turn from the sprite's own layout.
		this.cardFrontImage.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, euler.z + 90f));
		this.frontClippingPlane.transform.rotation = Quaternion.Euler(euler2);
		this.shadowBottom.rectTransform.pivot = new Vector2(0.5f, 0f);
		this.shadowBottom.gameObject.SetActive(true);
		this.shadowHorisontal.gameObject.SetActive(false);
		this.shadowBottom.transform.position = new Vector2(this.globalConstXPosition - this.cardHeight / 2f, this.globalConstYPosition - this.cardWidth / 2f + this.radius2) * this.scaleFactor;
		this.shadowBottom.rectTransform.sizeDelta = new Vector2(this.cardHeight * 5f, this.cardWidth / 4f);
		this.shadowBottom.transform.rotation = Quaternion.Euler(euler2);
		this.cardBackImage.rectTransform.pivot = new Vector2(1f, 0.5f);
		this.cardBackImage.transform.position = new Vector2(this.constXPosition, this.constYPosition + this.scaledCardWidth / 2f);
		this.cardBackImage.transform.rotation = Quaternion.Euler(this.rotationVector);
		this.cardFrontImage.transform.SetParent(this.frontClippingPlane.transform, true);
		this.cardBackImage.transform.SetParent(this.frontClippingPlane.transform, true);
		this.cardBackImage.transform.SetAsFirstSibling();
		// Only a height threshold is checked here, and the landscape card's short side (cardWidth)
		// sets the distance. A width of 150 with flippingPoint 100 flips 75 above the centre.
		if (t.y >= this.globalConstYPosition + this.cardWidth * (this.flippingPoint - 50U) / 100f)
		{
			this.releaseCard(true);
		}
	}

	/// <summary>
	/// Upright peel from the bottom-left corner with the left hand. The drag point moves freely up
	/// and right from that corner.
	/// </summary>
	private void DragCardToPointFromBLCorner(Vector2 t)
	{
		this.handLeft.gameObject.SetActive(true);
		this.handRight.gameObject.SetActive(false);
		this.handLeftHor.gameObject.SetActive(false);
		this.handRightHor.gameObject.SetActive(false);
		this.fingerLeft.gameObject.SetActive(true);
		this.fingerRight.gameObject.SetActive(true);
		// The point is kept inside the card's left and bottom edges, so both deltas are 0 or more.
		if (t.x < this.globalConstXPosition - this.cardWidth / 2f)
		{
			t.x = this.globalConstXPosition - this.cardWidth / 2f;
		}
		if (t.y < this.globalConstYPosition - this.cardHeight / 2f)
		{
			t.y = this.globalConstYPosition - this.cardHeight / 2f;
		}
		this.xDelta = t.x - (this.globalConstXPosition - this.cardWidth / 2f);
		this.yDelta = t.y - (this.globalConstYPosition - this.cardHeight / 2f);
		// Raising t.y until yDelta equals xDelta keeps the angle between 45 and 90 degrees, so sin
		// A is at least about 0.707 and radius2 stays bounded. For example, xDelta 80 and yDelta
		// 20 become yDelta 80, which gives A = 45 degrees.
		if (this.yDelta < this.xDelta)
		{
			t.y = this.globalConstYPosition - this.cardHeight / 2f + this.xDelta;
			this.yDelta = this.xDelta;
		}
		this.cardFrontImage.rectTransform.pivot = new Vector2(0f, 1f);
		this.cardFrontImage.transform.position = t * this.scaleFactor;
		// The front is hidden only at the exact corner, where there is no fold to draw.
		if (this.yDelta == 0f && this.xDelta == 0f)
		{
			this.cardFrontImage.gameObject.SetActive(false);
		}
		else
		{
			this.cardFrontImage.gameObject.SetActive(true);
		}
		this.frontClippingPlane.rectTransform.pivot = new Vector2(0.5f, 0f);
		// The clip plane is five card sizes here, compared with ten in the other fold methods.
		this.frontClippingPlane.rectTransform.sizeDelta = new Vector2(this.cardWidth * 5f, this.cardHeight * 5f);
		this.backClippingPlane.rectTransform.pivot = new Vector2(0.5f, 1f);
		this.Arad = Mathf.Atan2(this.yDelta, this.xDelta);
		this.A = this.Arad * 57.29578f;
		// After clamping, A is at most 90. A zero (or negative) angle only occurs at the corner
		// itself, where it is replaced by 90.
		if (this.A <= 0f)
		{
			this.A = 90f;
		}
		Vector3 euler = new Vector3(0f, 0f, 2f * this.A - 180f);
		Vector3 euler2 = new Vector3(0f, 0f, (2f * this.A - 180f) / 2f);
		this.radius1 = Mathf.Sqrt(this.xDelta * this.xDelta + this.yDelta * this.yDelta);
		if (this.radius1 != 0f)
		{
			this.radius2 = this.radius1 / (2f * Mathf.Sin(this.Arad));
		}
		else
		{
			this.radius2 = 0f;
		}
		this.frontClippingPlane.transform.position = new Vector2(this.constXPosition - this.scaledCardWidth / 2f, this.constYPosition - this.scaledCardHeight / 2f + this.radius2 * this.scaleFactor.x);
		this.frontClippingPlane.transform.rotation = Quaternion.Euler(euler2);
		this.cardFrontImage.transform.rotation = Quaternion.Euler(euler);
		// The hand sits at the drag point and turns with the folded front.
		this.handLeft.transform.rotation = Quaternion.Euler(euler);
		this.handLeft.transform.position = t * this.scaleFactor;
		this.shadowBottom.rectTransform.pivot = new Vector2(0.5f, 0f);
		this.shadowBottom.gameObject.SetActive(true);
		this.shadowHorisontal.gameObject.SetActive(false);
		this.shadowBottom.transform.position = new Vector2(this.globalConstXPosition - this.cardWidth / 2f, this.globalConstYPosition - this.cardHeight / 2f + this.radius2) * this.scaleFactor;
		this.shadowBottom.rectTransform.sizeDelta = new Vector2(this.cardWidth * 5f, this.cardHeight / 4f);
		this.shadowBottom.transform.rotation = Quaternion.Euler(euler2);
		this.cardBackImage.rectTransform.pivot = new Vector2(0.5f, 1f);
		this.cardBackImage.transform.position = new Vector2(this.constXPosition, this.constYPosition + this.scaledCardHeight / 2f);
		this.cardBackImage.transform.rotation = Quaternion.Euler(this.rotationVector);
		this.cardFrontImage.transform.SetParent(this.frontClippingPlane.transform, true);
		this.cardBackImage.transform.SetParent(this.frontClippingPlane.transform, true);
		this.cardBackImage.transform.SetAsFirstSibling();
		// The card flips once the point reaches the centre plus half the card height to the right.
		bool pastSide = t.x >= this.globalConstXPosition + this.cardHeight / 2f;
		if (pastSide)
		{
			this.releaseCard(true);
		}
		// Past the side and above the flip height in one frame, the card is released only once.
		if (!pastSide && t.y >= this.globalConstYPosition + this.cardHeight * (this.flippingPoint - 50U) / 100f)
		{
			this.releaseCard(true);
		}
	}

	/// <summary>
	/// Mirror of the bottom-left peel for the bottom-right corner with the right hand.
	/// </summary>
	private void DragCardToPointFromBRCorner(Vector2 t)
	{
		if (t.x > this.globalConstXPosition + this.cardWidth / 2f)
		{
			t.x = this.globalConstXPosition + this.cardWidth / 2f;
		}
		if (t.y < this.globalConstYPosition - this.cardHeight / 2f)
		{
			t.y = this.globalConstYPosition - this.cardHeight / 2f;
		}
		// xDelta is measured leftward from the right edge. With t.x clamped to that edge, it is 0
		// or more.
		this.xDelta = this.globalConstXPosition + this.cardWidth / 2f - t.x;
		this.yDelta = t.y - (this.globalConstYPosition - this.cardHeight / 2f);
		if (this.yDelta < this.xDelta)
		{
			t.y = this.globalConstYPosition - this.cardHeight / 2f + this.xDelta;
			this.yDelta = this.xDelta;
		}
		this.handLeft.gameObject.SetActive(false);
		this.handRight.gameObject.SetActive(true);
		this.handLeftHor.gameObject.SetActive(false);
		this.handRightHor.gameObject.SetActive(false);
		this.fingerLeft.gameObject.SetActive(true);
		this.fingerRight.gameObject.SetActive(true);
		this.cardFrontImage.rectTransform.pivot = new Vector2(1f, 1f);
		this.cardFrontImage.transform.position = t * this.scaleFactor;
		if (this.yDelta == 0f && this.xDelta == 0f)
		{
			this.cardFrontImage.gameObject.SetActive(false);
		}
		else
		{
			this.cardFrontImage.gameObject.SetActive(true);
		}
		this.frontClippingPlane.rectTransform.pivot = new Vector2(0.5f, 0f);
		this.frontClippingPlane.rectTransform.sizeDelta = new Vector2(this.cardWidth * 10f, this.cardHeight * 10f);
		this.frontClippingPlane.transform.position = t * this.scaleFactor;
		this.backClippingPlane.rectTransform.pivot = new Vector2(0.5f, 1f);
		this.Arad = Mathf.Atan2(this.yDelta, this.xDelta);
		this.A = this.Arad * 57.29578f;
		// Angles above 90 and the corner case of 0 are both set to 90, leaving a straight lift.
		if (this.A > 90f || this.A == 0f)
		{
			this.A = 90f;
		}
		// Signs are reversed compared with the left corner because the fold opens the other way.
		// For A = 60 the front turns +60 and the clip plane +30.
		Vector3 euler = new Vector3(0f, 0f, -2f * this.A + 180f);
		Vector3 euler2 = new Vector3(0f, 0f, (-2f * this.A + 180f) / 2f);
		this.radius1 = Mathf.Sqrt(this.xDelta * this.xDelta + this.yDelta * this.yDelta);
		if (this.radius1 != 0f)
		{
			this.radius2 = this.radius1 / (2f * Mathf.Sin(this.Arad));
		}
		else
		{
			this.radius2 = 0f;
		}
		// The fold point lies on the right edge, radius2 above the bottom-right corner.
		this.frontClippingPlane.transform.position = new Vector2(this.globalConstXPosition + this.cardWidth / 2f, this.globalConstYPosition - this.cardHeight / 2f + this.radius2) * this.scaleFactor;
		this.frontClippingPlane.transform.rotation = Quaternion.Euler(euler2);
		this.cardFrontImage.transform.rotation = Quaternion.Euler(euler);
		this.handRight.transform.rotation = Quaternion.Euler(euler);
		this.handRight.transform.position = t * this.scaleFactor;
		this.shadowBottom.rectTransform.pivot = new Vector2(0.5f, 0f);
		this.shadowBottom.gameObject.SetActive(true);
		this.shadowHorisontal.gameObject.SetActive(false);
		this.shadowBottom.transform.position = new Vector2(this.globalConstXPosition + this.cardWidth / 2f, this.globalConstYPosition - this.cardHeight / 2f + this.radius2) * this.scaleFactor;
		this.shadowBottom.rectTransform.sizeDelta = new Vector2(this.cardWidth * 5f, this.cardHeight / 4f);
		this.shadowBottom.transform.rotation = Quaternion.Euler(euler2);
		this.cardBackImage.rectTransform.pivot = new Vector2(0.5f, 1f);
		this.cardBackImage.transform.position = new Vector2(this.constXPosition, this.constYPosition + this.scaledCardHeight / 2f);
		this.cardBackImage.transform.rotation = Quaternion.Euler(this.rotationVector);
		this.cardFrontImage.transform.SetParent(this.frontClippingPlane.transform, true);
		this.cardBackImage.transform.SetParent(this.frontClippingPlane.transform, true);
		this.cardBackImage.transform.SetAsFirstSibling();
		// The card flips once the point reaches the centre minus half the card height to the left,
		// mirroring the left-corner check.
		bool pastSide = t.x <= this.globalConstXPosition - this.cardHeight / 2f;
		if (pastSide)
		{
			this.releaseCard(true);
		}
		if (!pastSide && t.y >= this.globalConstYPosition + this.cardHeight * (this.flippingPoint - 50U) / 100f)
		{
			this.releaseCard(true);
		}
	}

	/// <summary>
	/// Landscape peel from the bottom-left corner with the left landscape hand. It uses the upright
	/// left-corner geometry with width and height swapped and the front turned an extra 90 degrees.
	/// </summary>
	private void HorisontalDragCardToPointFromBLCorner(Vector2 t)
	{
		if (t.x < this.globalConstXPosition - this.cardHeight / 2f)
		{
			t.x = this.globalConstXPosition - this.cardHeight / 2f;
		}
		if (t.y < this.globalConstYPosition - this.cardWidth / 2f)
		{
			t.y = this.globalConstYPosition - this.cardWidth / 2f;
		}
		this.xDelta = t.x - (this.globalConstXPosition - this.cardHeight / 2f);
		this.yDelta = t.y - (this.globalConstYPosition - this.cardWidth / 2f);
		if (this.yDelta < this.xDelta)
		{
			t.y = this.globalConstYPosition - this.cardWidth / 2f + this.xDelta;
			this.yDelta = this.xDelta;
		}
		this.handLeft.gameObject.SetActive(false);
		this.handRight.gameObject.SetActive(false);
		this.handLeftHor.gameObject.SetActive(true);
		this.handRightHor.gameObject.SetActive(false);
		this.fingerRightHor.gameObject.SetActive(true);
		this.fingerLeftHor.gameObject.SetActive(true);
		if (t.x < this.globalConstXPosition - this.cardHeight / 2f)
		{
			t.x = this.globalConstXPosition - this.cardHeight / 2f;
		}
		this.cardFrontImage.rectTransform.pivot = new Vector2(1f, 1f);
		this.cardFrontImage.transform.position = t * this.scaleFactor;
		if (this.yDelta == 0f && this.xDelta == 0f)
		{
			this.cardFrontImage.gameObject.SetActive(false);
		}
		else
		{
			this.cardFrontImage.gameObject.SetActive(true);
		}
		this.frontClippingPlane.rectTransform.pivot = new Vector2(0.5f, 0f);
		this.frontClippingPlane.rectTransform.sizeDelta = new Vector2(this.cardHeight * 10f, this.cardWidth * 10f);
		this.frontClippingPlane.transform.position = t * this.scaleFactor;
		this.backClippingPlane.rectTransform.pivot = new Vector2(0.5f, 1f);
		float angleRad = Mathf.Atan2(this.yDelta, this.xDelta);
		float angleDeg = angleRad * 57.29578f;
		if (angleDeg == 0f)
		{
			angleDeg = 90f;
		}
		Vector3 euler = new Vector3(0f, 0f, 2f * angleDeg - 180f);
		Vector3 euler2 = new Vector3(0f, 0f, (2f * angleDeg - 180f) / 2f);
		this.radius1 = Mathf.Sqrt(this.xDelta * this.xDelta + this.yDelta * this.yDelta);
		if (this.radius1 != 0f)
		{
			this.radius2 = this.radius1 / (2f * Mathf.Sin(angleRad));
		}
		else
		{
			this.radius2 = 0f;
		}
		// The fold point sits radius2 above the landscape card's bottom-left corner, in unscaled
		// units scaled as a whole.
		this.frontClippingPlane.transform.position = new Vector2(this.globalConstXPosition - this.cardHeight / 2f, this.globalConstYPosition - this.cardWidth / 2f + this.radius2) * this.scaleFactor;
		this.frontClippingPlane.transform.rotation = Quaternion.Euler(euler2);
		this.handLeftHor.transform.rotation = Quaternion.Euler(euler);
		this.cardFrontImage.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, euler.z + 90f));
		this.handLeftHor.transform.position = t * this.scaleFactor;
		this.shadowBottom.rectTransform.pivot = new Vector2(0.5f, 0f);
		this.shadowBottom.gameObject.SetActive(true);
		this.shadowHorisontal.gameObject.SetActive(false);
		this.shadowBottom.transform.position = new Vector2(this.globalConstXPosition - this.cardHeight / 2f, this.globalConstYPosition - this.cardWidth / 2f + this.radius2) * this.scaleFactor;
		this.shadowBottom.rectTransform.sizeDelta = new Vector2(this.cardHeight * 5f, this.cardWidth / 4f);
		this.shadowBottom.transform.rotation = Quaternion.Euler(euler2);
		this.cardBackImage.rectTransform.pivot = new Vector2(1f, 0.5f);
		this.cardBackImage.transform.position = new Vector2(this.constXPosition, this.constYPosition + this.scaledCardWidth / 2f);
		this.cardBackImage.transform.rotation = Quaternion.Euler(this.rotationVector);
		this.cardFrontImage.transform.SetParent(this.frontClippingPlane.transform, true);
		this.cardBackImage.transform.SetParent(this.frontClippingPlane.transform, true);
		this.cardBackImage.transform.SetAsFirstSibling();
		// Only the height threshold applies, measured with cardWidth as the landscape card's
		// height.
		if (t.y >= this.globalConstYPosition + this.cardWidth * (this.flippingPoint - 50U) / 100f)
		{
			this.releaseCard(true);
		}
	}

	/// <summary>
	/// Landscape peel from the bottom-right corner with the right landscape hand. xDelta is
	/// measured leftward from the right edge, as in the upright right-corner method.
	/// </summary>
	private void HorisontalDragCardToPointFromBRCorner(Vector2 t)
	{
		if (t.x > this.globalConstXPosition + this.cardHeight / 2f)
		{
			t.x = this.globalConstXPosition + this.cardHeight / 2f;
		}
		if (t.y < this.globalConstYPosition - this.cardWidth / 2f)
		{
			t.y = this.globalConstYPosition - this.cardWidth / 2f;
		}
		this.xDelta = this.globalConstXPosition + this.cardHeight / 2f - t.x;
		this.yDelta = t.y - (this.globalConstYPosition - this.cardWidth / 2f);
		if (this.yDelta < this.xDelta)
		{
			t.y = this.globalConstYPosition - this.cardWidth / 2f + this.xDelta;
			this.yDelta = this.xDelta;
		}
		this.handLeft.gameObject.SetActive(false);
		this.handRight.gameObject.SetActive(false);
		this.handLeftHor.gameObject.SetActive(false);
		this.handRightHor.gameObject.SetActive(true);
		this.fingerRightHor.gameObject.SetActive(true);
		this.fingerLeftHor.gameObject.SetActive(true);
		// Unlike the other landscape methods, the front's pivot is its bottom-right corner.
		// Together with the extra 90 degree turn, this puts the matching corner of the face on the
		// drag point.
		this.cardFrontImage.rectTransform.pivot = new Vector2(1f, 0f);
		this.cardFrontImage.transform.position = t * this.scaleFactor;
		if (this.yDelta == 0f && this.xDelta == 0f)
		{
			this.cardFrontImage.gameObject.SetActive(false);
		}
		else
		{
			this.cardFrontImage.gameObject.SetActive(true);
		}
		this.frontClippingPlane.rectTransform.pivot = new Vector2(0.5f, 0f);
		this.frontClippingPlane.rectTransform.sizeDelta = new Vector2(this.cardHeight * 10f, this.cardWidth * 10f);
		this.frontClippingPlane.transform.position = t * this.scaleFactor;
		this.backClippingPlane.rectTransform.pivot = new Vector2(0.5f, 1f);
		float angleRad = Mathf.Atan2(this.yDelta, this.xDelta);
		float angleDeg = angleRad * 57.29578f;
		// Angles of 90 or more and the corner case are set to 90. The fold rotations then become
		// 0.
		if (angleDeg >= 90f || angleDeg == 0f)
		{
			angleDeg = 90f;
		}
		Vector3 euler = new Vector3(0f, 0f, -2f * angleDeg + 180f);
		Vector3 euler2 = new Vector3(0f, 0f, (-2f * angleDeg + 180f) / 2f);
		this.radius1 = Mathf.Sqrt(this.xDelta * this.xDelta + this.yDelta * this.yDelta);
		if (this.radius1 != 0f)
		{
			this.radius2 = this.radius1 / (2f * Mathf.Sin(angleRad));
		}
		else
		{
			this.radius2 = 0f;
		}
		this.frontClippingPlane.transform.position = new Vector2(this.globalConstXPosition + this.cardHeight / 2f, this.globalConstYPosition - this.cardWidth / 2f + this.radius2) * this.scaleFactor;
		this.frontClippingPlane.transform.rotation = Quaternion.Euler(euler2);
		this.cardFrontImage.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, euler.z + 90f));
		this.handRightHor.transform.rotation = Quaternion.Euler(euler);
		this.handRightHor.transform.position = t * this.scaleFactor;
		this.shadowBottom.rectTransform.pivot = new Vector2(0.5f, 0f);
		this.shadowBottom.gameObject.SetActive(true);
		this.shadowHorisontal.gameObject.SetActive(false);
		this.shadowBottom.transform.position = new Vector2(this.globalConstXPosition + this.cardHeight / 2f, this.globalConstYPosition - this.cardWidth / 2f + this.radius2) * this.scaleFactor;
		this.shadowBottom.rectTransform.sizeDelta = new Vector2(this.cardHeight * 5f, this.cardWidth / 4f);
		this.shadowBottom.transform.rotation = Quaternion.Euler(euler2);
		this.cardBackImage.rectTransform.pivot = new Vector2(1f, 0.5f);
		this.cardBackImage.transform.position = new Vector2(this.constXPosition, this.constYPosition + this.scaledCardWidth / 2f);
		this.cardBackImage.transform.rotation = Quaternion.Euler(this.rotationVector);
		this.cardFrontImage.transform.SetParent(this.frontClippingPlane.transform, true);
		this.cardBackImage.transform.SetParent(this.frontClippingPlane.transform, true);
		this.cardBackImage.transform.SetAsFirstSibling();
		if (t.y >= this.globalConstYPosition + this.cardWidth * (this.flippingPoint - 50U) / 100f)
		{
			this.releaseCard(true);
		}
	}

	/// <summary>
	/// A bottom drag does no geometry yet; the first fold is drawn by updateCard on the next
	/// Update. In landscape mode the same FromBottom mode selects the two-hand landscape lift.
	/// </summary>
	public void MouseDrag()
	{
		this.pageDragging = true;
		this.rotateBar.gameObject.SetActive(false);
		this.mode = FlipMode.FromBottom;
		this.f = this.transformPoint(Input.mousePosition);
	}

	/// <summary>
	/// Corner entries draw the first fold at once, from the pointer position converted by
	/// transformPoint.
	/// </summary>
	public void MouseDragFromBLCorner()
	{
		this.pageDragging = true;
		this.rotateBar.gameObject.SetActive(false);
		this.mode = FlipMode.FromBLCorner;
		this.f = this.transformPoint(Input.mousePosition);
		this.DragCardToPointFromBLCorner(this.f);
	}

	public void MouseDragFromBRCorner()
	{
		this.pageDragging = true;
		this.rotateBar.gameObject.SetActive(false);
		this.mode = FlipMode.FromBRCorner;
		this.f = this.transformPoint(Input.mousePosition);
		this.DragCardToPointFromBRCorner(this.f);
	}

	public void MouseDragFromBLCornerHorisontal()
	{
		this.pageDragging = true;
		this.rotateBar.gameObject.SetActive(false);
		this.mode = FlipMode.FromBLCornerHorisontal;
		this.f = this.transformPoint(Input.mousePosition);
		this.HorisontalDragCardToPointFromBLCorner(this.f);
	}

	public void MouseDragFromBRCornerHorisontal()
	{
		this.pageDragging = true;
		this.rotateBar.gameObject.SetActive(false);
		this.mode = FlipMode.FromBRCornerHorisontal;
		this.f = this.transformPoint(Input.mousePosition);
		this.HorisontalDragCardToPointFromBRCorner(this.f);
	}

	/// <summary>
	/// Runs once per frame from Update while pageDragging is set. Any fold method may end the drag
	/// through releaseCard, which clears pageDragging so updateCard is not called again.
	/// </summary>
	public void updateCard()
	{
		// Smoothing: f moves a fraction deltaTime * 10 of the way to the pointer each frame. At 60
		// frames per second that is about a sixth, so the fold trails the pointer slightly.
		this.f = Vector3.Lerp(this.f, this.transformPoint(Input.mousePosition), Time.deltaTime * 10f);
		if (!this.hPosition)
		{
			this.lbArrow.gameObject.SetActive(false);
			this.rbArrow.gameObject.SetActive(false);
			this.bArrow.gameObject.SetActive(false);
			// A mode that does not belong to the current orientation, such as a landscape corner
			// mode while upright, matches no branch and leaves the card unchanged.
			FlipMode flipMode = this.mode;
			if (flipMode != FlipMode.FromBLCorner)
			{
				if (flipMode != FlipMode.FromBRCorner)
				{
					if (flipMode == FlipMode.FromBottom)
					{
						this.DragCardToPointByTwoHands(this.f);
					}
				}
				else
				{
					this.DragCardToPointFromBRCorner(this.f);
				}
			}
			else
			{
				this.DragCardToPointFromBLCorner(this.f);
			}
		}
		else
		{
			this.hlbArrow.gameObject.SetActive(false);
			this.hrbArrow.gameObject.SetActive(false);
			this.hbArrow.gameObject.SetActive(false);
			FlipMode flipMode = this.mode;
			// FromBottom is shared by both orientations and leads here to the landscape two-hand
			// lift.
			if (flipMode != FlipMode.FromBottom)
			{
				if (flipMode != FlipMode.FromBLCornerHorisontal)
				{
					if (flipMode == FlipMode.FromBRCornerHorisontal)
					{
						this.HorisontalDragCardToPointFromBRCorner(this.f);
					}
				}
				else
				{
					this.HorisontalDragCardToPointFromBLCorner(this.f);
				}
			}
			else
			{
				this.HorisontalDragCardToPointWithTwoHands(this.f);
			}
		}
	}

	/// <summary>
	/// Returns the card face-down after a drag is released early. It restores the orientation's
	/// arrows and the rotate bar, hides the front and returns the back to CardPanel.
	/// </summary>
	private void flipBack()
	{
		if (!this.hPosition)
		{
			this.lbArrow.gameObject.SetActive(true);
			this.rbArrow.gameObject.SetActive(false);
			this.bArrow.gameObject.SetActive(true);
		}
		else
		{
			this.hlbArrow.gameObject.SetActive(false);
			this.hrbArrow.gameObject.SetActive(true);
			this.hbArrow.gameObject.SetActive(true);
		}
		this.rotateBar.gameObject.SetActive(true);
		this.cardFrontImage.gameObject.SetActive(false);
		this.cardBackImage.transform.SetParent(this.CardPanel);
		// The drag bars and the rotate bar become children of the back image, so they follow it
		// wherever it is placed.
		this.dragBar.transform.SetParent(this.cardBackImage.transform);
		this.rotateBar.transform.SetParent(this.cardBackImage.transform);
		this.horisontalDragBar.transform.SetParent(this.cardBackImage.transform);
		this.cornerBLDragBar.transform.SetParent(this.cardBackImage.transform);
		this.cornerBRDragBar.transform.SetParent(this.cardBackImage.transform);
		this.horisontalCornerBLDragBar.transform.SetParent(this.cardBackImage.transform);
		this.horisontalCornerBRDragBar.transform.SetParent(this.cardBackImage.transform);
	}

	/// <summary>
	/// Shows the face centred and square on the panel. It hides the back and every drag bar, so the
	/// card accepts no further drags, then reports the flip.
	/// </summary>
	private void flipForward()
	{
		this.cardFrontImage.rectTransform.pivot = new Vector2(0.5f, 0.5f);
		this.cardFrontImage.transform.position = this.CardPanel.transform.position;
		this.cardFrontImage.transform.rotation = Quaternion.Euler(this.rotationVector);
		this.cardFrontImage.gameObject.SetActive(true);
		this.cardFrontImage.transform.SetParent(this.CardPanel);
		this.dragBar.gameObject.SetActive(false);
		this.cardBackImage.transform.SetParent(this.CardPanel);
		this.cardBackImage.gameObject.SetActive(false);
		this.cornerBLDragBar.gameObject.SetActive(false);
		this.cornerBRDragBar.gameObject.SetActive(false);
		this.horisontalDragBar.gameObject.SetActive(false);
		this.horisontalCornerBLDragBar.gameObject.SetActive(false);
		this.horisontalCornerBRDragBar.gameObject.SetActive(false);
		// CardFlipped receives the number of the card shown. It is called only from here, after
		// either a threshold crossing or InstaFlip.
		this.CardFlipped.Invoke(this.currentCardNumber);
	}

	/// <summary>
	/// Shared exit for every drag. pageDragging is cleared first so Update stops folding and goes
	/// back to easing the panel's rotation. Every hand, finger and shadow is hidden before the flip
	/// chosen by flippingForward.
	/// </summary>
	private void releaseCard(bool flippingForward)
	{
		this.pageDragging = false;
		this.shadowBottom.gameObject.SetActive(false);
		this.shadowHorisontal.gameObject.SetActive(false);
		this.handLeft.gameObject.SetActive(false);
		this.handRight.gameObject.SetActive(false);
		this.handLeftHor.gameObject.SetActive(false);
		this.handRightHor.gameObject.SetActive(false);
		this.fingerLeft.gameObject.SetActive(false);
		this.fingerRightHor.gameObject.SetActive(false);
		this.fingerRight.gameObject.SetActive(false);
		this.fingerLeftHor.gameObject.SetActive(false);
		if (flippingForward)
		{
			this.flipForward();
		}
		else
		{
			this.flipBack();
		}
	}

	/// <summary>
	/// Only an ongoing drag flips back. If a threshold already flipped the card forward during the
	/// drag, pageDragging is false and the release does nothing.
	/// </summary>
	public void MouseRelease()
	{
		if (this.pageDragging)
		{
			this.releaseCard(false);
		}
	}

	/// <summary>
	/// Each call toggles the orientation. It sets the target angle that Update eases CardPanel
	/// toward and swaps which set of drag bars can be grabbed.
	/// </summary>
	public void OnRotate()
	{
		this.hPosition = !this.hPosition;
		if (this.hPosition)
		{
			this.rotationVector.z = 90f;
			this.dragBar.gameObject.SetActive(false);
			this.cornerBLDragBar.gameObject.SetActive(false);
			this.cornerBRDragBar.gameObject.SetActive(false);
			this.horisontalDragBar.gameObject.SetActive(true);
			this.horisontalCornerBRDragBar.gameObject.SetActive(true);
			this.horisontalCornerBLDragBar.gameObject.SetActive(true);
		}
		else
		{
			this.rotationVector.z = 0f;
			this.dragBar.gameObject.SetActive(true);
			this.cornerBLDragBar.gameObject.SetActive(true);
			this.cornerBRDragBar.gameObject.SetActive(true);
			this.horisontalDragBar.gameObject.SetActive(false);
			this.horisontalCornerBRDragBar.gameObject.SetActive(false);
			this.horisontalCornerBLDragBar.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Flips the card face-up with no drag or fold, still raising CardFlipped.
	/// </summary>
	public void InstaFlip()
	{
		this.rotateBar.gameObject.SetActive(false);
		this.flipForward();
	}

	/// <summary>
	/// Default 51 is replaced by init. The value must stay a valid cardsDeck index and is the value
	/// passed to CardFlipped.
	/// </summary>
	public uint currentCardNumber = 51U;

	/// <summary>
	/// Raised by flipForward with currentCardNumber.
	/// </summary>
	public _UnityEventUint CardFlipped;

	public Camera mainCamera;

	public Canvas canvas;

	/// <summary>
	/// Root of the card's visuals. Update rotates it, and the back image, drag bars and rotate bar
	/// are parented under it.
	/// </summary>
	[SerializeField]
	private RectTransform CardPanel;

	public Sprite background;

	public Sprite[] cardsDeck;

	public Sprite front;

	public Sprite back;

	/// <summary>
	/// True from a MouseDrag entry until releaseCard. While true, Update runs updateCard instead of
	/// easing the rotation.
	/// </summary>
	public bool pageDragging;

	/// <summary>
	/// Target rotation for the panel. Its z is 0 upright and 90 in landscape, as set by OnRotate,
	/// and the images are reset to it at the start of each two-hand lift.
	/// </summary>
	public Vector3 rotationVector;

	public Image dragBar;

	public Image horisontalDragBar;

	public Image rotateBar;

	public Image cornerBLDragBar;

	public Image cornerBRDragBar;

	public Image horisontalCornerBLDragBar;

	public Image horisontalCornerBRDragBar;

	public Image frontClippingPlane;

	public Image backClippingPlane;

	public Image cardFrontImage;

	public Image cardBackImage;

	public Image shadowBottom;

	public Image shadowHorisontal;

	public Image handLeft;

	public Image handRight;

	public Image handLeftHor;

	public Image handRightHor;

	public float handSizeInCardWidth;

	public Image fingerLeft;

	public Image fingerRightHor;

	public Image fingerRight;

	public Image fingerLeftHor;

	public float fingerSizeInCardWidth;

	public Image lbArrow;

	public Image rbArrow;

	public Image bArrow;

	public Image hlbArrow;

	public Image hrbArrow;

	public Image hbArrow;

	public float maxFlipDistance;

	public float realCardWidth;

	public float realCardHeight;

	public float cardWidth;

	public float cardHeight;

	public float scaledCardWidth;

	public float scaledCardHeight;

	public float cardHei;

	/// <summary>
	/// Card centre in world units (the unscaled centre times scaleFactor). Used when setting
	/// transform positions.
	/// </summary>
	public float constXPosition;

	public float constYPosition;

	/// <summary>
	/// Card centre in unscaled canvas units, in the same space as transformPoint's result. All drag
	/// clamps and thresholds are measured from it.
	/// </summary>
	public float globalConstXPosition;

	public float globalConstYPosition;

	/// <summary>
	/// True means landscape. init always resets it to false, so the true default only holds before
	/// init.
	/// </summary>
	public bool hPosition = true;

	public bool interactable = true;

	public bool enableShadowEffect = true;

	private FlipMode mode;

	/// <summary>
	/// Smoothed drag point in unscaled canvas units, set on drag start and eased toward the pointer
	/// by updateCard.
	/// </summary>
	public Vector3 f;

	public int rotateSpeed;

	private float Arad;

	private float A;

	/// <summary>
	/// Horizontal and vertical distance of the drag point from the corner being peeled, set by the
	/// current fold method.
	/// </summary>
	private float xDelta;

	private float yDelta;

	private float radius1;

	/// <summary>
	/// Distance along the peeled side from the corner to the fold line, in unscaled units. It is 0
	/// when the drag point is on the corner.
	/// </summary>
	private float radius2;

	private float rectHeight;

	private float canvasHeight;

	private float canvasWidth;

	/// <summary>
	/// The canvas's localScale, read once by init. Changing the canvas scale afterwards is not
	/// picked up until init runs again.
	/// </summary>
	public Vector3 scaleFactor;

	public float debugBackYPosition;

	/// <summary>
	/// Flip threshold as a percent of card height measured from the bottom: 50 flips at the centre
	/// and 100 at the top edge. init clamps it to 50..100.
	/// </summary>
	public uint flippingPoint;
}
