/*
 * Sets the draw order of a placed object's sprite and mesh pieces from its height, and moves those
 * pieces between sorting layers. Start turns the world y into a base sorting order and a z depth.
 * It then picks a layout by the object's tag and gives each known child a fixed offset from that
 * base, so lower objects draw over higher ones and the parts inside one object stack in a set
 * order. sortingLayer switches the pieces to a named layer and records whether the object is
 * moving; the next Start, run through reloadOrder, reads that flag to pin z. One tagged decoration
 * also blinks a child through a repeating coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Each tag case reaches children by fixed index, so the prefab's hierarchy must match the layout
/// that case expects. A missing child or renderer throws at that line.
/// </summary>
public class SetOder : MonoBehaviour
{
    #region header
    [SerializeField]
    private int order;
    /// <summary>
    /// True while the object is on the "move" layer. Only sortingLayer sets it, and Start reads it
    /// to choose z. It starts false and is not serialized.
    /// </summary>
    bool checkMove;

    #endregion

    #region lifecycle
    private void Start()
    {
        // Scales the height by ten, truncates toward zero, then negates, so lower objects get a
        // higher order and draw in front. For example, y = 3.27 gives 32.7, then 32, so order is
        // -32, while y = -1.5 gives 15. Heights within 0.1 of each other can share an order, and y
        // = 0.05 and y = -0.05 both give 0.
        order = -(int)(this.transform.position.y * 10);
        // Only this tag blinks. The effect runs on this object's child 1, which must exist.
        if (this.tag == "trangtri3")
        {
            StartCoroutine(delayEffDanhat());
        }
        // checkMove comes from the last sortingLayer call. While moving, z stays at -25 instead of
        // following y.
        if (checkMove == true)
        {
            gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -25);
        }
        else
        {
            // Otherwise z is set to y, so depth follows the same height the order was taken from.
            gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.y);
        }

        // The values below are offsets from order; on the same sorting layer, a larger value draws
        // over a smaller one. Tags not listed here keep whatever orders their renderers already
        // had.
        switch (gameObject.tag)
        {
            case "nhaorder":
                // With order -32, the first three pieces get -42, -41 and -39. The fourth piece's
                // children get -38 and their first children -37, and the mesh under the sixth
                // piece gets -40. The whole building therefore sits five to ten steps below its
                // base.
                this.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = order - 10;
                this.transform.GetChild(0).GetChild(1).GetComponent<SpriteRenderer>().sortingOrder = order - 9;
                this.transform.GetChild(0).GetChild(2).GetComponent<SpriteRenderer>().sortingOrder = order - 7;
                setChungOrder(this.transform.GetChild(0).GetChild(3), order - 6);
                // Each slot under the fourth piece must have a first child with a SpriteRenderer.
                // That child is drawn one step over its slot.
                for (int i = 0; i < this.transform.GetChild(0).GetChild(3).childCount; i++)
                {
                    this.transform.GetChild(0).GetChild(3).GetChild(i).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = order - 5;
                }
                this.transform.GetChild(0).GetChild(4).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = order - 6;
                this.transform.GetChild(0).GetChild(4).GetChild(1).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = order - 5;

                // This is a MeshRenderer rather than a sprite, so its sortingOrder is set through
                // that component so it sorts among the sprites.
                this.transform.GetChild(0).GetChild(5).GetChild(0).GetComponent<MeshRenderer>().sortingOrder = order - 8;
                break;
            case "nhakho":
                // Five pieces climb in child order from order-1 to order+3. The first children of
                // the third and fourth pieces then drop back to order-1, behind their own parents.
                this.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = order - 1;
                this.transform.GetChild(0).GetChild(1).GetComponent<SpriteRenderer>().sortingOrder = order;
                this.transform.GetChild(0).GetChild(2).GetComponent<SpriteRenderer>().sortingOrder = order + 1;
                this.transform.GetChild(0).GetChild(3).GetComponent<SpriteRenderer>().sortingOrder = order + 2;
                this.transform.GetChild(0).GetChild(4).GetComponent<SpriteRenderer>().sortingOrder = order + 3;
                this.transform.GetChild(0).GetChild(2).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = order - 1;
                this.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = order - 1;

                break;
            case "nhanongsan":
                // Same pattern as the nhakho case, but with four pieces from order-1 to order+2.
                this.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = order - 1;
                this.transform.GetChild(0).GetChild(1).GetComponent<SpriteRenderer>().sortingOrder = order;
                this.transform.GetChild(0).GetChild(2).GetComponent<SpriteRenderer>().sortingOrder = order + 1;
                this.transform.GetChild(0).GetChild(3).GetComponent<SpriteRenderer>().sortingOrder = order + 2;
                this.transform.GetChild(0).GetChild(2).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = order - 1;
                this.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = order - 1;

                break;
            case "coixaygio":
                this.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = order - 1;
                this.transform.GetChild(0).GetChild(1).GetComponent<SpriteRenderer>().sortingOrder = order;
                // Every direct child of the third piece shares order+1.
                setChungOrder(this.transform.GetChild(0).GetChild(2), order + 1);
                this.transform.GetChild(0).GetChild(3).GetComponent<SpriteRenderer>().sortingOrder = order + 2;

                break;


            case "nhabanh":
                this.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = order - 2;
                this.transform.GetChild(0).GetChild(1).GetComponent<SpriteRenderer>().sortingOrder = order - 1;
                this.transform.GetChild(0).GetChild(2).GetComponent<SpriteRenderer>().sortingOrder = order;
                // The third piece's first child goes to order+3, above the fourth and fifth pieces
                // at order+2. Its second child sits at order+1.
                this.transform.GetChild(0).GetChild(2).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = order + 3;
                this.transform.GetChild(0).GetChild(2).GetChild(1).GetComponent<SpriteRenderer>().sortingOrder = order + 1;
                this.transform.GetChild(0).GetChild(3).GetComponent<SpriteRenderer>().sortingOrder = order + 2;
                this.transform.GetChild(0).GetChild(4).GetComponent<SpriteRenderer>().sortingOrder = order + 2;

                break;
            case "nhasua":
                // Six pieces run up from order-2, and the last two share order+2.
                this.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = order - 2;
                this.transform.GetChild(0).GetChild(1).GetComponent<SpriteRenderer>().sortingOrder = order - 1;
                this.transform.GetChild(0).GetChild(2).GetComponent<SpriteRenderer>().sortingOrder = order;
                this.transform.GetChild(0).GetChild(3).GetComponent<SpriteRenderer>().sortingOrder = order + 1;
                this.transform.GetChild(0).GetChild(4).GetComponent<SpriteRenderer>().sortingOrder = order + 2;
                this.transform.GetChild(0).GetChild(5).GetComponent<SpriteRenderer>().sortingOrder = order + 2;
                break;
            case "nhahoaqua":
                this.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = order - 2;
                this.transform.GetChild(0).GetChild(1).GetComponent<SpriteRenderer>().sortingOrder = order - 1;
                // The third piece is set one step above the children of the fourth and fifth
                // pieces, which all share the base order.
                this.transform.GetChild(0).GetChild(2).GetComponent<SpriteRenderer>().sortingOrder = order + 1;
                setChungOrder(this.transform.GetChild(0).GetChild(3), order);
                setChungOrder(this.transform.GetChild(0).GetChild(4), order);
                break;
            case "nhanuongthit":
                this.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = order - 3;
                this.transform.GetChild(0).GetChild(1).GetComponent<SpriteRenderer>().sortingOrder = order - 2;
                this.transform.GetChild(0).GetChild(2).GetComponent<SpriteRenderer>().sortingOrder = order - 1;
                this.transform.GetChild(0).GetChild(3).GetComponent<SpriteRenderer>().sortingOrder = order - 1;
                // The fifth piece gets order+1, and the next line puts each of its children at
                // order, one step below it.
                this.transform.GetChild(0).GetChild(4).GetComponent<SpriteRenderer>().sortingOrder = order + 1;
                setChungOrder(this.transform.GetChild(0).GetChild(4), order);
                break;
            case "nharuou":
                this.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = order - 2;
                this.transform.GetChild(0).GetChild(1).GetComponent<SpriteRenderer>().sortingOrder = order - 1;
                this.transform.GetChild(0).GetChild(2).GetComponent<SpriteRenderer>().sortingOrder = order;
                this.transform.GetChild(0).GetChild(3).GetComponent<SpriteRenderer>().sortingOrder = order;
                setChungOrder(this.transform.GetChild(0).GetChild(4), order);

                break;
            case "nhabupbe":
                // Seven pieces step one apart in child order, from order-4 to order+2.
                this.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = order - 4;
                this.transform.GetChild(0).GetChild(1).GetComponent<SpriteRenderer>().sortingOrder = order - 3;
                this.transform.GetChild(0).GetChild(2).GetComponent<SpriteRenderer>().sortingOrder = order - 2;
                this.transform.GetChild(0).GetChild(3).GetComponent<SpriteRenderer>().sortingOrder = order - 1;
                this.transform.GetChild(0).GetChild(4).GetComponent<SpriteRenderer>().sortingOrder = order;
                this.transform.GetChild(0).GetChild(5).GetComponent<SpriteRenderer>().sortingOrder = order + 1;
                this.transform.GetChild(0).GetChild(6).GetComponent<SpriteRenderer>().sortingOrder = order + 2;
                break;
            case "nhathomay":
                // The last three pieces share the base order.
                this.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = order - 2;
                this.transform.GetChild(0).GetChild(1).GetComponent<SpriteRenderer>().sortingOrder = order - 1;
                this.transform.GetChild(0).GetChild(2).GetComponent<SpriteRenderer>().sortingOrder = order;
                this.transform.GetChild(0).GetChild(3).GetComponent<SpriteRenderer>().sortingOrder = order;
                this.transform.GetChild(0).GetChild(4).GetComponent<SpriteRenderer>().sortingOrder = order;
                break;

            case "caychanh":
            case "caytao":
            case "caycherry":
                // Three pieces run from order to order+2 in child order.
                this.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = order;
                this.transform.GetChild(0).GetChild(1).GetComponent<SpriteRenderer>().sortingOrder = order + 1;
                this.transform.GetChild(0).GetChild(2).GetComponent<SpriteRenderer>().sortingOrder = order + 2;
                break;
            case "OdatLuami":
            case "OdatNgo":
            case "OdatBingo":
            case "OdatDuahau":
            case "OdatBong":
            case "OdatNhotim":
            case "OdatNhotrang":

                // The ground piece sits lowest. With order -32 it gets -45 and its own children
                // get -44, -33, -34 and -37. The four slots all get -44, and their first children
                // get -43 to -40, rising by one from the second slot to the fifth.
                this.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = order - 13;
                this.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = order - 12;
                this.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<SpriteRenderer>().sortingOrder = order - 1;
                this.transform.GetChild(0).GetChild(0).GetChild(2).GetComponent<SpriteRenderer>().sortingOrder = order - 2;
                this.transform.GetChild(0).GetChild(0).GetChild(3).GetComponent<SpriteRenderer>().sortingOrder = order - 5;

                this.transform.GetChild(0).GetChild(1).GetComponent<SpriteRenderer>().sortingOrder = order - 12;
                this.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = order - 11;

                this.transform.GetChild(0).GetChild(2).GetComponent<SpriteRenderer>().sortingOrder = order - 12;
                this.transform.GetChild(0).GetChild(2).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = order - 10;

                this.transform.GetChild(0).GetChild(3).GetComponent<SpriteRenderer>().sortingOrder = order - 12;
                this.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = order - 9;

                this.transform.GetChild(0).GetChild(4).GetComponent<SpriteRenderer>().sortingOrder = order - 12;
                this.transform.GetChild(0).GetChild(4).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = order - 8;
                break;
            case "conga":
            case "conlon":
            case "conbo":
            case "concuu":
                this.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = order - 3;
                // The second piece itself is skipped and only its first child is set, at order-2.
                // The mesh under the fourth piece goes to order+1, over everything else.
                this.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = order - 2;
                this.transform.GetChild(0).GetChild(2).GetComponent<SpriteRenderer>().sortingOrder = order;
                this.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<MeshRenderer>().sortingOrder = order + 1;

                break;
            case "trangtri1":
            case "trangtri2":
            case "trangtri3":
            case "trangtri4":
            case "trangtri5":
            case "trangtri6":
            case "nhaong":
                // trangtri3 also lands here, so it needs both this two-piece layout and the child
                // 1 used by the blink.
                this.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = order;
                this.transform.GetChild(0).GetChild(1).GetComponent<SpriteRenderer>().sortingOrder = order + 1;
                break;

            case "rac":
                this.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = order - 2;
                this.transform.GetChild(0).GetChild(1).GetComponent<SpriteRenderer>().sortingOrder = order - 1;
                // The third piece is set only when the holder has exactly three children; any
                // other count skips it.
                if (this.transform.GetChild(0).childCount == 3)
                {
                    this.transform.GetChild(0).GetChild(2).GetComponent<SpriteRenderer>().sortingOrder = order;
                }
                break;
            case "nhanvat":
                // This layout reads this object's direct children, not the first child's. The
                // first four are MeshRenderers at order+2. The last child, at whatever index, is a
                // sprite at order, so it draws under them.
                this.transform.GetChild(0).GetComponent<MeshRenderer>().sortingOrder = order + 2;
                this.transform.GetChild(1).GetComponent<MeshRenderer>().sortingOrder = order + 2;
                this.transform.GetChild(2).GetComponent<MeshRenderer>().sortingOrder = order + 2;
                this.transform.GetChild(3).GetComponent<MeshRenderer>().sortingOrder = order + 2;
                this.transform.GetChild(this.transform.childCount - 1).GetComponent<SpriteRenderer>().sortingOrder = order;
                break;

        }
    }
    /// <summary>
    /// Shows child 1 for a random 10 to 15 seconds, then hides it for half a second. It then starts
    /// a fresh copy of itself instead of looping, so the chain runs until its coroutines are
    /// stopped.
    /// </summary>
    IEnumerator delayEffDanhat()
    {
        this.transform.GetChild(1).gameObject.SetActive(true);
        yield return new WaitForSeconds(Random.Range(10f, 15f));
        this.transform.GetChild(1).gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(delayEffDanhat());
    }
    /// <summary>
    /// Gives every direct child of obj the same order, one level deep; an obj with no children is
    /// left as is. Unlike setChungLayer, it doesn't check for a SpriteRenderer, so each child must
    /// have one.
    /// </summary>
    private void setChungOrder(Transform obj, int od)
    {
        for (int i = 0; i < obj.childCount; i++)
        {
            obj.transform.GetChild(i).GetComponent<SpriteRenderer>().sortingOrder = od;
        }
    }
    /// <summary>
    /// Sets the layer on each direct child that has a SpriteRenderer and skips the rest. Mesh
    /// children and deeper children must be set separately, as the cases in sortingLayer do.
    /// </summary>
    private void setChungLayer(Transform obj, string layer)
    {
        for (int i = 0; i < obj.childCount; i++)
        {
            if (obj.transform.GetChild(i).GetComponent<SpriteRenderer>() != null)
            {
                obj.transform.GetChild(i).GetComponent<SpriteRenderer>().sortingLayerName = layer;
            }

        }
    }
    #endregion

    #region public methods
    /// <summary>
    /// Runs Start again after a move, so the order and z follow the new height. For the blinking
    /// decoration the running effect is stopped first, so Start's new one is the only one.
    /// </summary>
    public void reloadOrder()
    {
        StopAllCoroutines();
        // Start reads checkMove, so a sortingLayer call made before this decides whether z ends at
        // -25 or at y.
        Start();
    }
    /// <summary>
    /// Moves the object's renderers onto the named sorting layer. The name "move" also marks the
    /// object as moving and pins z at -25; any other name clears the flag and puts z back at y.
    /// Orders are not changed here, so each piece keeps the offset Start gave it on the new layer.
    /// </summary>
    public void sortingLayer(string nameLayer)
    {
        if (nameLayer == "move")
        {
            checkMove = true;

            gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -25);
        }
        else
        {
            checkMove = false;
            gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, this.transform.position.y);
        }
        // Tags without a case here, rac and nhanvat among them, keep their current layers.
        switch (gameObject.tag)
        {
            case "nhaorder":

                this.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = nameLayer;
                this.transform.GetChild(0).GetChild(1).GetComponent<SpriteRenderer>().sortingLayerName = nameLayer;
                this.transform.GetChild(0).GetChild(2).GetComponent<SpriteRenderer>().sortingLayerName = nameLayer;
                // setChungLayer reaches only the slots under the fourth piece; the loop after it
                // then sets each slot's first child.
                setChungLayer(this.transform.GetChild(0).GetChild(3), nameLayer);
                for (int i = 0; i < this.transform.GetChild(0).GetChild(3).childCount; i++)
                {
                    this.transform.GetChild(0).GetChild(3).GetChild(i).GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = nameLayer;
                }
                this.transform.GetChild(0).GetChild(4).GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = nameLayer;
                this.transform.GetChild(0).GetChild(4).GetChild(1).GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = nameLayer;

                this.transform.GetChild(0).GetChild(5).GetChild(0).GetComponent<MeshRenderer>().sortingLayerName = nameLayer;
                break;
            case "nhakho":
                // setChungLayer covers the direct pieces. The first children of the third and
                // fourth pieces sit one level deeper, so they are set by hand.
                setChungLayer(this.transform.GetChild(0), nameLayer);
                this.transform.GetChild(0).GetChild(2).GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = nameLayer;
                this.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = nameLayer;
                break;
            case "nhanongsan":
                setChungLayer(this.transform.GetChild(0), nameLayer);
                this.transform.GetChild(0).GetChild(2).GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = nameLayer;
                this.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = nameLayer;
                break;
            case "coixaygio":
                this.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = nameLayer;
                this.transform.GetChild(0).GetChild(1).GetComponent<SpriteRenderer>().sortingLayerName = nameLayer;
                setChungLayer(this.transform.GetChild(0).GetChild(2), nameLayer);
                this.transform.GetChild(0).GetChild(3).GetComponent<SpriteRenderer>().sortingLayerName = nameLayer;
                break;
            case "nhabanh":
                setChungLayer(this.transform.GetChild(0), nameLayer);
                setChungLayer(this.transform.GetChild(0).GetChild(2), nameLayer);
                // checkMove was just set from nameLayer, so this holds for any name other than
                // "move". In that case the second piece goes to the Default layer, and it follows
                // the others only while moving.
                if (!checkMove)
                {
                    this.transform.GetChild(0).GetChild(1).GetComponent<SpriteRenderer>().sortingLayerName = "Default";

                }
                break;
            case "nhasua":
                setChungLayer(this.transform.GetChild(0), nameLayer);

                break;
            case "nhahoaqua":
                setChungLayer(this.transform.GetChild(0), nameLayer);
                // The children of the fourth and fifth pieces are one level below what the first
                // call reaches.
                setChungLayer(this.transform.GetChild(0).GetChild(3), nameLayer);
                setChungLayer(this.transform.GetChild(0).GetChild(4), nameLayer);

                break;
            case "nhanuongthit":
                setChungLayer(this.transform.GetChild(0), nameLayer);
                // The fifth piece's children sit below the first call's reach, so they get their
                // own call.
                setChungLayer(this.transform.GetChild(0).GetChild(4), nameLayer);

                break;
            case "nharuou":
                setChungLayer(this.transform.GetChild(0), nameLayer);
                setChungLayer(this.transform.GetChild(0).GetChild(4), nameLayer);

                break;
            case "nhabupbe":
                setChungLayer(this.transform.GetChild(0), nameLayer);
                break;
            case "nhathomay":
                setChungLayer(this.transform.GetChild(0), nameLayer);
                break;

            case "caychanh":
            case "caytao":
            case "caycherry":
                setChungLayer(this.transform.GetChild(0), nameLayer);

                break;
            case "OdatLuami":
            case "OdatNgo":
            case "OdatBingo":
            case "OdatDuahau":
            case "OdatBong":
            case "OdatNhotim":
            case "OdatNhotrang":

                // The direct children come first, then the ground's pieces. Then the first child of
                // each slot, its crop, is set by hand.
                setChungLayer(this.transform.GetChild(0), nameLayer);
                setChungLayer(this.transform.GetChild(0).GetChild(0), nameLayer);
                this.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = nameLayer;
                this.transform.GetChild(0).GetChild(2).GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = nameLayer;
                this.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = nameLayer;
                this.transform.GetChild(0).GetChild(4).GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = nameLayer;
                break;
            case "conga":
            case "conlon":
            case "conbo":
            case "concuu":
                // These are the same renderers Start ordered. The second and fourth pieces are
                // skipped and their first children are set instead, the last one through its
                // MeshRenderer.
                this.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = nameLayer;
                this.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = nameLayer;
                this.transform.GetChild(0).GetChild(2).GetComponent<SpriteRenderer>().sortingLayerName = nameLayer;
                this.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<MeshRenderer>().sortingLayerName = nameLayer;

                break;
            case "trangtri1":
            case "trangtri2":
            case "trangtri3":
            case "trangtri4":
            case "trangtri5":
            case "trangtri6":
            case "nhaong":
                // Only the first two pieces change layer. The object's child 1, which the blink
                // toggles, is not touched here.
                this.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = nameLayer;
                this.transform.GetChild(0).GetChild(1).GetComponent<SpriteRenderer>().sortingLayerName = nameLayer;
                break;
        }
    }
    #endregion
}
