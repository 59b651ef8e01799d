/*
 * Models one bulb or battery node in a grid puzzle where the player draws single or double links
 * to the nearest node in each axis direction, and a bulb lights once its remaining count reaches
 * zero and a linked neighbor is lit. OnConnected and Diconnect change one link level at a time,
 * keep both ends' Line flags and shared drawn object in step, adjust both ends' counts through
 * UpdateData, optionally push a record onto GameController.historySystem, and then call
 * CheckLight. CheckLight runs repeated IsLighting passes over GameController.system, repaints
 * every bulb and calls GameController.main.Finish when the lit count equals totalBulb. Mouse
 * callbacks start a DrawLine drag, and Update animates a hover zoom driven by isMouseOver, which
 * is cleared every frame.
 */
using UnityEngine;

public class LightenUpObject : MonoBehaviour
{
    /// <summary>
    /// Shared by all nodes; its reciprocal becomes the thickness (x scale) of every drawn link, so
    /// a zero value would give an infinite scale.
    /// </summary>
    public static float matrixLenght;
    /// <summary>
    /// Rest scales that Update shrinks nodes back to; the zoom values below are the targets it
    /// grows toward while hovered.
    /// </summary>
    public static float scaleBulb;
    public static float scaleBattery;
    public static float zoomScaleBulb;
    public static float zoomScaleBattery;
    /// <summary>
    /// totalBulb is the number of lit bulbs needed to win. totalBulbOn is recounted by CheckLight.
    /// </summary>
    public static byte totalBulb;
    public static byte totalBulbOn;

    public TextMesh text;
    /// <summary>
    /// Links this node still accepts. For a bulb it is shown in text, drops by one per link level,
    /// and the bulb can only light at zero. UpdateData never changes it for a battery.
    /// </summary>
    public byte number;
    /// <summary>
    /// Link to the nearest node in each direction; IsLighting skips any that are null.
    /// </summary>
    public Line lineXUpper, lineXLower, lineYUpper, lineYLower;
    public byte connectX;
    public byte connectY;
    public bool isBattery;
    public bool isLighting;
    /// <summary>
    /// Visit flag so the recursive IsLighting walk enters each node once per pass; CheckLight
    /// clears it between passes.
    /// </summary>
    public bool isChecked;
    public SpriteRenderer render;

    /// <summary>
    /// Scratch vector shared by every instance for Update; both components are set before each use,
    /// so no value carries between objects. OnConnected and Diconnect declare their own local sv2.
    /// </summary>
    static Vector2 sv2;

    /// <summary>
    /// Hover flag for the zoom in Update. It lasts one frame because Update clears it, so
    /// OnMouseOver or a connect call must set it again each frame.
    /// </summary>
    public bool isMouseOver;
    /// <summary>
    /// The node under the cursor while the left button is held; OnMouseExit uses it so a drag
    /// starts only from the node that was pressed.
    /// </summary>
    static LightenUpObject picking;
    /// <summary>
    /// True while growing toward the zoom scale, false while shrinking to rest; Update flips it
    /// only at either end.
    /// </summary>
    bool switchZoom;

    public bool HTF;
    public bool HTS;
    public bool HRF;
    public bool HRS;

    /// <summary>
    /// Initialises by tag: "BulbOff" shows its count with the off sprite, "Battery" is marked a
    /// battery and lit, and stays lit because CheckLight only clears isLighting on non-batteries.
    /// Other tags only store the number.
    /// </summary>
    public void OnStart(byte number)
    {
        this.number = number;

        switch (tag)
        {
            case "BulbOff":
                text.text = number.ToString();
                render.sprite = GameController.main.bulbOff;
                break;
            case "Battery":
                isBattery = true;
                isLighting = true;
                break;
        }
    }

    /// <summary>
    /// Adds one link level toward the neighbor chosen by isX and isUpper and returns whether a
    /// level was added. Example: a bulb with number 2 beside a battery. The first call sets
    /// isFirstConnect, draws a single line and leaves number 1. The second sets isSecondConnect,
    /// swaps in the double prefab and leaves 0. A third adds nothing, because the link is already
    /// double and number is 0.
    /// </summary>
    public bool OnConnected(bool isX, bool isUpper, bool saveHistory)
    {
        bool isConnected = false;

        Vector2 sv2 = Vector2.one;

        //kiem tra dieu kien
        bool isUncrossed = true;
        // A link is refused when any line in this line's chain of crossing lines already has at
        // least one connection.
        CrossoverLine crossing;

        if (isX)
        {
            //neliboring di len
            if (isUpper)
            {
                crossing = lineXUpper.crossoverLine;

                // Walk the CrossoverLine list through next; one connected crossing is enough to
                // block.
                while (crossing)
                {
                    if (crossing.crossoverLine.isFirstConnect) isUncrossed = false;
                    crossing = crossing.next;
                }

                // Both ends must still accept a link (count above zero) or be a battery, which
                // keeps the byte counts in UpdateData from going below zero.
                if ((number > 0 || isBattery) && (lineXUpper.connectToObject.number > 0 || lineXUpper.connectToObject.isBattery) && isUncrossed)
                {
                    // An empty link becomes single and a single becomes double. A double stays as
                    // it is and isConnected stays false.
                    if (lineXUpper.isFirstConnect)
                    {
                        if (!lineXUpper.isSecondConnect)
                        {
                            isConnected = true;
                            lineXUpper.isSecondConnect = true;
                        }
                    }
                    else
                    {
                        lineXUpper.isFirstConnect = true;
                        isConnected = true;
                    }

                    // Copy the flags onto the neighbor's facing line so both ends describe the
                    // same link.
                    lineXUpper.connectToObject.lineXLower.isFirstConnect = lineXUpper.isFirstConnect;
                    lineXUpper.connectToObject.lineXLower.isSecondConnect = lineXUpper.isSecondConnect;
                }

                if (isConnected)
                {
                    // Replace the drawing: the old object goes, and the single or double prefab is
                    // created at this node, rotated -90 degrees so its local y axis, which carries
                    // the length, points toward +x.
                    Destroy(lineXUpper.drawLineConnected);
                    if (lineXUpper.isSecondConnect)
                    {
                        lineXUpper.drawLineConnected = Instantiate(GameController.main.doubleLineConnectedPrefab, transform.localPosition, Quaternion.Euler(0, 0, -90));
                    }
                    else
                    {
                        lineXUpper.drawLineConnected = Instantiate(GameController.main.lineConnectedPrefab, transform.localPosition, Quaternion.Euler(0, 0, -90));
                    }
                    // Mark the neighbor as hovered so its Update starts the zoom pulse too.
                    lineXUpper.connectToObject.isMouseOver = true;
                    // Both ends hold the same drawn object, so Diconnect from either side finds
                    // it.
                    lineXUpper.connectToObject.lineXLower.drawLineConnected = lineXUpper.drawLineConnected;
                    lineXUpper.drawLineConnected.GetComponent<LineConnected>().SetData(this, isX, isUpper);
                    // Length is the x distance to the neighbor and thickness is 1/matrixLenght.
                    // For example, this node at x 1, the neighbor at x 3 and matrixLenght 5 give
                    // scale (0.2, 2).
                    sv2.y = lineXUpper.connectToObject.transform.localPosition.x - transform.localPosition.x;
                    sv2.x = 1f / matrixLenght;

                    lineXUpper.drawLineConnected.transform.localScale = sv2;
                    // Move the line one unit along z from the node's depth.
                    lineXUpper.drawLineConnected.transform.Translate(0, 0, 1);

                    //update lai thong so
                    lineXUpper.connectToObject.UpdateData(true);
                }
            }
            else
            {
                // Same steps toward lower x, with rotation 90.
                crossing = lineXLower.crossoverLine;

                while (crossing)
                {
                    if (crossing.crossoverLine.isFirstConnect) isUncrossed = false;
                    crossing = crossing.next;
                }

                if ((number > 0 || isBattery) && (lineXLower.connectToObject.number > 0 || lineXLower.connectToObject.isBattery) && isUncrossed)
                {
                    if (lineXLower.isFirstConnect)
                    {
                        if (!lineXLower.isSecondConnect)
                        {
                            isConnected = true;
                            lineXLower.isSecondConnect = true;
                        }
                    }
                    else
                    {
                        lineXLower.isFirstConnect = true;
                        isConnected = true;
                    }
                    lineXLower.connectToObject.lineXUpper.isFirstConnect = lineXLower.isFirstConnect;
                    lineXLower.connectToObject.lineXUpper.isSecondConnect = lineXLower.isSecondConnect;
                }

                if (isConnected)
                {
                    Destroy(lineXLower.drawLineConnected);
                    if (lineXLower.isSecondConnect)
                    {
                        lineXLower.drawLineConnected = Instantiate(GameController.main.doubleLineConnectedPrefab, transform.localPosition, Quaternion.Euler(0, 0, 90));
                    }
                    else
                    {
                        lineXLower.drawLineConnected = Instantiate(GameController.main.lineConnectedPrefab, transform.localPosition, Quaternion.Euler(0, 0, 90));
                    }

                    lineXLower.connectToObject.isMouseOver = true;
                    lineXLower.connectToObject.lineXUpper.drawLineConnected = lineXLower.drawLineConnected;
                    lineXLower.drawLineConnected.GetComponent<LineConnected>().SetData(this, isX, isUpper);
                    // This node lies at the greater x, so subtracting the neighbor's x keeps the
                    // length positive.
                    sv2.y = transform.localPosition.x - lineXLower.connectToObject.transform.localPosition.x;
                    sv2.x = 1f / matrixLenght;

                    lineXLower.drawLineConnected.transform.localScale = sv2;
                    lineXLower.drawLineConnected.transform.Translate(0, 0, 1);

                    //update lai thong so
                    lineXLower.connectToObject.UpdateData(true);
                }
            }
        }
        else
        {
            //neighboring di len
            if (isUpper)
            {
                // Same steps along y; rotation 0 leaves the line pointing toward +y.
                crossing = lineYUpper.crossoverLine;

                while (crossing)
                {
                    if (crossing.crossoverLine.isFirstConnect) isUncrossed = false;
                    crossing = crossing.next;
                }

                if ((number > 0 || isBattery) && (lineYUpper.connectToObject.number > 0 || lineYUpper.connectToObject.isBattery) && isUncrossed)
                {
                    if (lineYUpper.isFirstConnect)
                    {
                        if (!lineYUpper.isSecondConnect)
                        {
                            lineYUpper.isSecondConnect = true;
                            isConnected = true;
                        }
                    }
                    else
                    {
                        lineYUpper.isFirstConnect = true;
                        isConnected = true;
                    }
                    lineYUpper.connectToObject.lineYLower.isFirstConnect = lineYUpper.isFirstConnect;
                    lineYUpper.connectToObject.lineYLower.isSecondConnect = lineYUpper.isSecondConnect;
                }

                if (isConnected)
                {
                    Destroy(lineYUpper.drawLineConnected);
                    if (lineYUpper.isSecondConnect)
                    {
                        lineYUpper.drawLineConnected = Instantiate(GameController.main.doubleLineConnectedPrefab, transform.localPosition, Quaternion.Euler(0, 0, 0));
                    }
                    else
                    {
                        lineYUpper.drawLineConnected = Instantiate(GameController.main.lineConnectedPrefab, transform.localPosition, Quaternion.Euler(0, 0, 0));
                    }

                    lineYUpper.connectToObject.isMouseOver = true;
                    lineYUpper.connectToObject.lineYLower.drawLineConnected = lineYUpper.drawLineConnected;
                    lineYUpper.drawLineConnected.GetComponent<LineConnected>().SetData(this, isX, isUpper);
                    sv2.y = lineYUpper.connectToObject.transform.localPosition.y - transform.localPosition.y;
                    sv2.x = 1f / matrixLenght;

                    lineYUpper.drawLineConnected.transform.localScale = sv2;
                    lineYUpper.drawLineConnected.transform.Translate(0, 0, 1);

                    //update lai thong so
                    lineYUpper.connectToObject.UpdateData(true);
                }
            }
            else
            {
                // Same steps toward lower y, with rotation 180 and the length measured as this
                // node's y minus the neighbor's.
                crossing = lineYLower.crossoverLine;

                while (crossing)
                {
                    if (crossing.crossoverLine.isFirstConnect) isUncrossed = false;
                    crossing = crossing.next;
                }

                if ((number > 0 || isBattery) && (lineYLower.connectToObject.number > 0 || lineYLower.connectToObject.isBattery) && isUncrossed)
                {
                    if (lineYLower.isFirstConnect)
                    {
                        if (!lineYLower.isSecondConnect)
                        {
                            // The chained assignment sets both the link flag and isConnected, as
                            // the other three branches do in two statements.
                            lineYLower.isSecondConnect = isConnected = true;
                        }
                    }
                    else
                    {
                        lineYLower.isFirstConnect = isConnected = true;
                    }

                    lineYLower.connectToObject.lineYUpper.isFirstConnect = lineYLower.isFirstConnect;
                    lineYLower.connectToObject.lineYUpper.isSecondConnect = lineYLower.isSecondConnect;
                }

                if (isConnected)
                {
                    Destroy(lineYLower.drawLineConnected);
                    if (lineYLower.isSecondConnect)
                    {
                        lineYLower.drawLineConnected = Instantiate(GameController.main.doubleLineConnectedPrefab, transform.localPosition, Quaternion.Euler(0, 0, 180));
                    }
                    else
                    {
                        lineYLower.drawLineConnected = Instantiate(GameController.main.lineConnectedPrefab, transform.localPosition, Quaternion.Euler(0, 0, 180));
                    }

                    lineYLower.connectToObject.isMouseOver = true;
                    lineYLower.connectToObject.lineYUpper.drawLineConnected = lineYLower.drawLineConnected;
                    lineYLower.drawLineConnected.GetComponent<LineConnected>().SetData(this, isX, isUpper);
                    sv2.y = transform.localPosition.y - lineYLower.connectToObject.transform.localPosition.y;
                    sv2.x = 1f / matrixLenght;

                    lineYLower.drawLineConnected.transform.localScale = sv2;
                    lineYLower.drawLineConnected.transform.Translate(0, 0, 1);

                    //update lai thong so
                    lineYLower.connectToObject.UpdateData(true);
                }
            }
        }

        // With saveHistory set, record the change: AddLighten on the current history returns the
        // new head, or a fresh LightenUpHistory starts the chain when there is none.
        if (isConnected && saveHistory)
        {
            if (GameController.historySystem)
            {
                GameController.historySystem = GameController.historySystem.AddLighten(this, true, isX, isUpper);
            }
            else
            {
                GameController.historySystem = new LightenUpHistory(this, true, isX, isUpper);
            }
        }

        // Lower this node's count here. The neighbor's count was already lowered inside the
        // branch, so one link level costs each bulb end one.
        if (isConnected)
        {
            UpdateData(true);
            Controller.main.SoundConnect();
        }

        // This runs whether or not a link was added, so every attempt zooms this node and
        // recomputes lighting.
        isMouseOver = true;
        CheckLight();

        return isConnected;
    }

    /// <summary>
    /// Removes one link level toward the chosen neighbor and returns whether anything was removed.
    /// Double becomes single, single becomes none, and an empty link returns false with counts
    /// untouched. After a removal, both ends get one back through UpdateData(false).
    /// </summary>
    public bool Diconnect(bool isX, bool isUpper, bool saveHistory)
    {
        Vector2 sv2 = Vector2.one;

        bool isDisconnected = true;

        if (isX)
        {
            if (isUpper)
            {
                if (lineXUpper.isFirstConnect)
                {
                    if (lineXUpper.isSecondConnect)
                    {
                        lineXUpper.isSecondConnect = false;
                    }
                    else
                    {
                        lineXUpper.isFirstConnect = false;
                    }
                }
                else
                {
                    isDisconnected = false;
                }

                // Mirroring also runs when nothing changed; the copied values are then the same as
                // before.
                lineXUpper.connectToObject.lineXLower.isFirstConnect = lineXUpper.isFirstConnect;
                lineXUpper.connectToObject.lineXLower.isSecondConnect = lineXUpper.isSecondConnect;

                if (isDisconnected)
                {
                    //neu infomation connected !=0  ->sinh draw new
                    if (lineXUpper.isFirstConnect)
                    {
                        // A single link remains, so the double drawing is replaced by a single
                        // one, placed and scaled as in OnConnected.
                        Destroy(lineXUpper.drawLineConnected);
                        lineXUpper.drawLineConnected = Instantiate(GameController.main.lineConnectedPrefab, transform.localPosition, Quaternion.Euler(0, 0, -90));
                        lineXUpper.drawLineConnected.GetComponent<LineConnected>().SetData(this, isX, isUpper);
                        sv2.y = lineXUpper.connectToObject.transform.localPosition.x - transform.localPosition.x;
                        sv2.x = 1f / matrixLenght;

                        lineXUpper.drawLineConnected.transform.localScale = sv2;
                        lineXUpper.drawLineConnected.transform.Translate(0, 0, 1);
                    }
                    else
                    {
                        // No link remains. Removal goes to the LineConnected component's own
                        // Destroy, and the null reference is shared with the neighbor below.
                        lineXUpper.drawLineConnected.GetComponent<LineConnected>().Destroy();
                        lineXUpper.drawLineConnected = null;
                    }

                    // Give the neighbor's facing line the new drawing, or null.
                    lineXUpper.connectToObject.lineXLower.drawLineConnected = lineXUpper.drawLineConnected;

                    //update  = false
                    lineXUpper.connectToObject.UpdateData(false);
                }
            }
            else
            {
                // Same removal toward lower x, redrawn with rotation 90.
                if (lineXLower.isFirstConnect)
                {
                    if (lineXLower.isSecondConnect)
                    {
                        lineXLower.isSecondConnect = false;
                    }
                    else
                    {
                        lineXLower.isFirstConnect = false;
                    }
                }
                else
                {
                    isDisconnected = false;
                }

                lineXLower.connectToObject.lineXUpper.isFirstConnect = lineXLower.isFirstConnect;
                lineXLower.connectToObject.lineXUpper.isSecondConnect = lineXLower.isSecondConnect;

                if (isDisconnected)
                {
                    //neu infomation connected !=0  ->sinh draw new
                    if (lineXLower.isFirstConnect)
                    {
                        Destroy(lineXLower.drawLineConnected);
                        lineXLower.drawLineConnected = Instantiate(GameController.main.lineConnectedPrefab, transform.localPosition, Quaternion.Euler(0, 0, 90));
                        lineXLower.drawLineConnected.GetComponent<LineConnected>().SetData(this, isX, isUpper);
                        sv2.y = transform.localPosition.x - lineXLower.connectToObject.transform.localPosition.x;
                        sv2.x = 1f / matrixLenght;

                        lineXLower.drawLineConnected.transform.localScale = sv2;
                        lineXLower.drawLineConnected.transform.Translate(0, 0, 1);
                    }
                    else
                    {
                        lineXLower.drawLineConnected.GetComponent<LineConnected>().Destroy();
                        lineXLower.drawLineConnected = null;
                    }

                    lineXLower.connectToObject.lineXUpper.drawLineConnected = lineXLower.drawLineConnected;

                    //update  = false
                    lineXLower.connectToObject.UpdateData(false);
                }
            }
        }
        else
        {
            if (isUpper)
            {
                // Same removal toward upper y, redrawn with rotation 0.
                if (lineYUpper.isFirstConnect)
                {
                    if (lineYUpper.isSecondConnect)
                    {
                        lineYUpper.isSecondConnect = false;
                    }
                    else
                    {
                        lineYUpper.isFirstConnect = false;
                    }
                }
                else
                {
                    isDisconnected = false;
                }

                lineYUpper.connectToObject.lineYLower.isFirstConnect = lineYUpper.isFirstConnect;
                lineYUpper.connectToObject.lineYLower.isSecondConnect = lineYUpper.isSecondConnect;

                if (isDisconnected)
                {
                    //neu infomation connected !=0  ->sinh draw new
                    if (lineYUpper.isFirstConnect)
                    {
                        Destroy(lineYUpper.drawLineConnected);
                        lineYUpper.drawLineConnected = Instantiate(GameController.main.lineConnectedPrefab, transform.localPosition, Quaternion.Euler(0, 0, 0));
                        lineYUpper.drawLineConnected.GetComponent<LineConnected>().SetData(this, isX, isUpper);
                        sv2.y = lineYUpper.connectToObject.transform.localPosition.y - transform.localPosition.y;
                        sv2.x = 1f / matrixLenght;

                        lineYUpper.drawLineConnected.transform.localScale = sv2;
                        lineYUpper.drawLineConnected.transform.Translate(0, 0, 1);
                    }
                    else
                    {
                        lineYUpper.drawLineConnected.GetComponent<LineConnected>().Destroy();
                        lineYUpper.drawLineConnected = null;
                    }

                    lineYUpper.connectToObject.lineYLower.drawLineConnected = lineYUpper.drawLineConnected;

                    //update  = false
                    lineYUpper.connectToObject.UpdateData(false);
                }
            }
            else
            {
                // Same removal toward lower y, redrawn with rotation 180.
                if (lineYLower.isFirstConnect)
                {
                    if (lineYLower.isSecondConnect)
                    {
                        lineYLower.isSecondConnect = false;
                    }
                    else
                    {
                        lineYLower.isFirstConnect = false;
                    }
                }
                else
                {
                    isDisconnected = false;
                }

                lineYLower.connectToObject.lineYUpper.isFirstConnect = lineYLower.isFirstConnect;
                lineYLower.connectToObject.lineYUpper.isSecondConnect = lineYLower.isSecondConnect;

                if (isDisconnected)
                {
                    //neu infomation connected !=0  ->sinh draw new
                    if (lineYLower.isFirstConnect)
                    {
                        Destroy(lineYLower.drawLineConnected);
                        lineYLower.drawLineConnected = Instantiate(GameController.main.lineConnectedPrefab, transform.localPosition, Quaternion.Euler(0, 0, 180));
                        lineYLower.drawLineConnected.GetComponent<LineConnected>().SetData(this, isX, isUpper);
                        sv2.y = transform.localPosition.y - lineYLower.connectToObject.transform.localPosition.y;
                        sv2.x = 1f / matrixLenght;

                        lineYLower.drawLineConnected.transform.localScale = sv2;
                        lineYLower.drawLineConnected.transform.Translate(0, 0, 1);
                    }
                    else
                    {
                        lineYLower.drawLineConnected.GetComponent<LineConnected>().Destroy();
                        lineYLower.drawLineConnected = null;
                    }

                    lineYLower.connectToObject.lineYUpper.drawLineConnected = lineYLower.drawLineConnected;

                    //update  = false
                    lineYLower.connectToObject.UpdateData(false);
                }
            }
        }

        // Record the removal as a false entry, in the same way OnConnected records an addition.
        if (isDisconnected && saveHistory)
        {
            if (GameController.historySystem)
            {
                GameController.historySystem = GameController.historySystem.AddLighten(this, false, isX, isUpper);
            }
            else
            {
                GameController.historySystem = new LightenUpHistory(this, false, isX, isUpper);
            }
        }

        // Play the disconnect sound and give this node its count back; the neighbor's count was
        // returned inside the branch.
        if (isDisconnected)
        {
            Controller.main.SoundDotDiconnect();
            UpdateData(false);
        }

        // Lighting is recomputed after every attempt, since a removed link can darken bulbs
        // further along the chain.
        CheckLight();

        return isDisconnected;
    }

    /// <summary>
    /// Moves a bulb's remaining count by one and refreshes its label, while batteries keep their
    /// number. The count is a byte, so OnConnected only calls this with true after checking that
    /// both ends are above zero.
    /// </summary>
    public void UpdateData(bool isConnect)
    {
        //update lai thong so
        if (isConnect)
        {
            if (!isBattery)
            {
                number--;
                text.text = number.ToString();
            }
        }
        else
        {
            if (!isBattery)
            {
                number++;
                text.text = number.ToString();
            }
        }
    }



    /// <summary>
    /// Recomputes which bulbs are lit, repaints every bulb and checks for a win. The walk enters at
    /// GameController.system[0] and reaches other nodes only through their Line neighbors.
    /// </summary>
    void CheckLight()
    {
        //4 lan lighting cho trang thai
        for (byte i = 0; i < 4; i++)
        {
            // Each pass walks from the first node, and clearing isChecked afterwards lets the next
            // pass visit everything again. Lit state is kept between passes, so a bulb visited
            // before its lit neighbor can pick up the light on a later pass.
            GameController.system[0].IsLighting();

            foreach (LightenUpObject data in GameController.system)
            {
                data.isChecked = false;
            }
        }

        // IsLighting may have changed this count during the passes; resetting it here means only
        // the recount below decides the win.
        totalBulbOn = 0;

        foreach (LightenUpObject data in GameController.system)
        {
            if (!data.isBattery)
            {
                // A lit bulb shows the on sprite and hides its number. An unlit one shows the off
                // sprite and its remaining count.
                if (data.isLighting)
                {
                    data.render.sprite = GameController.main.bulbOn;
                    totalBulbOn++;
                    data.text.text = string.Empty;
                }
                else
                {
                    data.render.sprite = GameController.main.bulbOff;
                    data.text.text = data.number.ToString();
                }

                // Cleared after painting so the next CheckLight starts every bulb dark, while
                // batteries keep isLighting.
                data.isLighting = false;
            }
        }

        //kiem tra dieu kien win
        if (totalBulbOn == totalBulb)
        {
            // Winning needs exactly totalBulb lit bulbs.
            GameController.main.Finish();
        }
    }

    /// <summary>
    /// Depth-first walk. On the first visit in a pass it marks this node and recurses into every
    /// neighbor that exists, linked or not, and the isChecked guard stops it from bouncing between
    /// neighbors. Then it lights this node if no count is left and any linked neighbor is already
    /// lit.
    /// </summary>
    public void IsLighting()
    {
        if (!isChecked)
        {
            isChecked = true;

            if (lineXUpper)
            {
                lineXUpper.connectToObject.IsLighting();
            }

            if (lineXLower)
            {
                lineXLower.connectToObject.IsLighting();
            }

            if (lineYUpper)
            {
                lineYUpper.connectToObject.IsLighting();
            }

            if (lineYLower)
            {
                lineYLower.connectToObject.IsLighting();
            }
        }

        // For example, a bulb with number 0 whose lower-x link is connected to a battery becomes
        // lit, while a bulb with number 1 stays dark even when linked to a battery.
        if (lineXUpper && lineXUpper.connectToObject.isLighting && lineXUpper.isFirstConnect && number == 0)
        {
            isLighting = true;
        }
        else if (lineXLower && lineXLower.connectToObject.isLighting && lineXLower.isFirstConnect && number == 0)
        {
            isLighting = true;
            totalBulbOn++;
        }
        else if (lineYUpper && lineYUpper.connectToObject.isLighting && lineYUpper.isFirstConnect && number == 0)
        {
            isLighting = true;
        }
        else if (lineYLower && lineYLower.connectToObject.isLighting && lineYLower.isFirstConnect && number == 0)
        {
            isLighting = true;
        }
    }

    /// <summary>
    /// Starts a drag when the cursor leaves the node it was pressed on and no DrawLine is active.
    /// Only a bulb still needing links, or a battery, can start one, and not while the shop canvas
    /// or rate popup is open. The new object is stored in DrawLine.justOne, which blocks a second
    /// drag.
    /// </summary>
    void OnMouseExit()
    {
        if (picking && picking == this && !DrawLine.justOne)
        {
            if ((tag == "BulbOff" && number > 0) || tag == "Battery")
            {
                if (!Controller.main.canvasShop && !Controller.main.popupRate)
                {
                    DrawLine.justOne = Instantiate(GameController.main.linePrefab);
                    DrawLine.justOne.GetComponent<DrawLine>().OnStart(this);
                }
            }
        }
    }

    /// <summary>
    /// Called each frame the cursor is over this node. Holding the left button in an unfinished
    /// game marks hover and makes this the picked node; otherwise the shared picking is cleared.
    /// </summary>
    void OnMouseOver()
    {
        if (Input.GetMouseButton(0) && !GameController.isFinished)
        {
            isMouseOver = true;

            //static
            picking = this;
        }
        else
        {
            picking = null;
        }
    }

    /// <summary>
    /// Hover zoom as a two-state pulse. While switchZoom is on, the node grows to its zoom scale
    /// and turns it off only once there and no longer hovered. While it is off, the node shrinks to
    /// rest scale and turns it on only once there and hovered. So a pulse, once started, runs to
    /// full zoom before shrinking.
    /// </summary>
    void Update()
    {
        if (switchZoom)
        {
            if (isBattery)
            {
                // Batteries also switch on their child RotateEffect while zooming.
                GetComponentInChildren<RotateEffect>().ableRotate = true;

                //phong to
                if (transform.localScale.x < zoomScaleBattery)
                {
                    // Batteries grow 0.05 per second and bulbs 1 per second. A bulb going from 0.5
                    // to 0.6 at about 0.0167 s per frame takes six frames. Growth is not clamped,
                    // so the last step can pass the target.
                    sv2.x = transform.localScale.x + Time.deltaTime * 0.05f;
                    sv2.y = sv2.x;
                    transform.localScale = sv2;
                }
                else
                {
                    if (!isMouseOver)
                    {
                        switchZoom = false;
                    }
                }
            }
            else
            {
                //phong to
                if (transform.localScale.x < zoomScaleBulb)
                {
                    sv2.x = transform.localScale.x + Time.deltaTime;
                    sv2.y = sv2.x;
                    transform.localScale = sv2;
                }
                else
                {
                    if (!isMouseOver)
                    {
                        switchZoom = false;
                    }
                }
            }
        }
        else
        {
            if (isBattery)
            {
                GetComponentInChildren<RotateEffect>().ableRotate = false;

                if (transform.localScale.x > scaleBattery)
                {
                    sv2.x = transform.localScale.x - Time.deltaTime * 0.05f;
                    sv2.y = sv2.x;

                    // Clamp so the shrink stops exactly at rest scale.
                    if (sv2.x < scaleBattery)
                    {
                        sv2.x = sv2.y = scaleBattery;
                    }

                    transform.localScale = sv2;
                }
                else
                {
                    if (isMouseOver)
                    {
                        switchZoom = true;
                    }
                }
            }
            else
            {
                if (transform.localScale.x > scaleBulb)
                {
                    sv2.x = transform.localScale.x - Time.deltaTime;
                    sv2.y = sv2.x;

                    if (sv2.x < scaleBulb)
                    {
                        sv2.x = sv2.y = scaleBulb;
                    }

                    transform.localScale = sv2;
                }
                else
                {
                    if (isMouseOver)
                    {
                        switchZoom = true;
                    }
                }
            }
        }

        // Cleared every frame, so hover lasts only while something sets it again before the next
        // Update.
        isMouseOver = false;
    }
}
