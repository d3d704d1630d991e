/*
 * Shows a timed effect on the map. Create stores the start and destination, the delay and the
 * lifetime, parents the object under the engine's effects container and places it. UpdateEffect
 * counts the delay down first, then the lifetime, and deletes the object once the lifetime runs
 * out. UpdatePosition converts the stored position into local coordinates relative to where the
 * player party is viewed.
 */
using UnityEngine;

public class MapEffectClass : MonoBehaviour 
{
    public Coords mappos = new Coords();
    public Coords mapdest = new Coords();
    public int mapspeed;

    float startdelay;
    float lifespan;

    MapEngine Ptr_ME;

    public void UpdateEffect(float time)
    {
        if(startdelay > 0.0f)
        {
            // While the delay runs, the lifetime is untouched; the frame that ends the delay does
            // not count against it.
            startdelay -= time;
            return;
        }

        lifespan -= time;
        if(lifespan <= 0.0f)
        {
            MapEngine.DeleteObj(gameObject);
            return;
        }
    }

    public void UpdatePosition(bool debug = false)
    {
        // get mappos
        DVec2 MapPosition = new DVec2();
        MapPosition.x = this.mappos.x;
        MapPosition.y = this.mappos.y;
        
        MapWindow mapwin = Ptr_ME.GetMapViewWindow();
        // mappos is divided by the layer's tile size to get tiles, then scaled by the map's tile
        // size over 100. For example, mappos.x 64, tilesizex 32 and tilewidth 32 give 2 tiles
        // times 0.32, which is 0.64 right of basepos before the party offset.
        MapPosition.x /= mapwin.TileLayer.tilesizex;
        MapPosition.y /= mapwin.TileLayer.tilesizey;

        // this is the coords of the party
        MapClass MAP = Ptr_ME.SaveData.Maps[Ptr_ME.SaveData.currentmap];
        DVec2 playerpos = MAP.GetObjectMapPos(Ptr_ME.SaveData.PlayerParty.location.GetMapPos(), mapwin.TileLayer.windowwidth, mapwin.TileLayer.windowheight);
        playerpos = mapwin.GetRealPosition(playerpos, mapwin.TileLayer.windowwidth, mapwin.TileLayer.windowheight, MAP.mapwidth, MAP.mapheight);

        // get tile width and height
        float widthtemp = (float)Ptr_ME.SaveData.Maps[Ptr_ME.SaveData.currentmap].tilewidth;
        float heighttemp = (float)Ptr_ME.SaveData.Maps[Ptr_ME.SaveData.currentmap].tileheight;

        widthtemp /= 100;
        heighttemp /= 100;
        
        // basepos is the leftcorner of the entire map
        Vector2 basepos = mapwin.TileLayer.GetBasePos();
        DVec2 pos = new DVec2((double)basepos.x, (double)basepos.y);

        // this is the pos of the object on the map
        pos.x += (MapPosition.x * widthtemp);
        pos.y += (MapPosition.y * heighttemp);

        // offset the x y of the map by the pos of the party
            pos.x -= (playerpos.x * widthtemp);
            pos.y -= (playerpos.y * heighttemp);

        // update pos
        gameObject.transform.localPosition = pos.ToVec2();

        if (debug == true)
        {
            Debug.Log("UpdatePosition: " + name + " tilew: " + widthtemp + " tileh: " + heighttemp + " mappos.x: " + mappos.x + " mappos.y: " + mappos.y + " obj.x: " + gameObject.transform.localPosition.x + " obj.y: " + gameObject.transform.localPosition.y);
        }
    }

    public void Create(float startdel, float duration, Coords pos, Coords dest, int speed, MapEngine Ptr_MapE) 
    {
        Ptr_ME = Ptr_MapE;

        mappos = new Coords(pos.x, pos.y, 0);
        mapdest = new Coords(dest.x, dest.y, 0);
        // A destination of -1 on either axis means the effect stays at its start position.
        if (mapdest.x == -1 || mapdest.y == -1)
        {
            mapdest = new Coords(mappos.x, mappos.y, 0);
        }
        mapspeed = speed;
        startdelay = startdel;
        lifespan = duration;

        gameObject.transform.SetParent(Ptr_ME.MapEffectsObj.transform);
        UpdatePosition(true);
    }
}
