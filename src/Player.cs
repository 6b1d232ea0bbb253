/*
 * Models the player character: health, score, weapons taken from the inventory, aiming and light
 * state, movement with collision, firing and reloading, and a '|'-separated save line. Each frame,
 * updateAll uses the movement flag that move sets and then clears it. It also reloads weapons when
 * plzUpdateUrWpns is set, clamps the weapon index, and advances the leg and torso animations.
 * Last, it computes the barrel sway and muzzle point that shoot uses and drives the laser sight.
 * Move steers the target around the nearest zombie, clips it against tiles, then commits it and
 * moves the audio listener. Damage adds to the vision effect values and swaps the damage portrait.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using System.Globalization;

namespace Zombie
{
    public class Player : Character
    {
        /// <summary>
        /// Damage portrait picked from Loaded.playerDamagePics by health band; it starts at index
        /// 4, the full-health band, and addDamage picks it again after each hit.
        /// </summary>
        public Texture2D damPic { get; private set; }
        public Texture2D miniPicture { get; private set; }
        public double speed { get; private set; }

        /// <summary>
        /// Rebuilt from the inventory by updateAll whenever plzUpdateUrWpns is true; it may be
        /// empty, so every path that indexes it must pass the hasWeapon check first.
        /// </summary>
        public List<Weapon> weapons { get; set; }
        /// <summary>
        /// updateAll clamps this into range, leaving it at 0 even when the list is empty.
        /// </summary>
        public int selectedWeapon { get; set; }

        public bool isAiming { get; set; }
        /// <summary>
        /// Sway angle in radians added to rotation for the muzzle position, the shot direction and
        /// FLrotation; updateAll recomputes it every time it runs.
        /// </summary>
        public float gunBarrelDir { get; private set; }
        public Vector2 gunBarrelPos { get; private set; }
        /// <summary>
        /// Follows the barrel sway as well as the body rotation.
        /// </summary>
        public float FLrotation { get { return rotation + gunBarrelDir; } }
        public bool isMovementLocked { get; set; }
        public bool isNVon { get; set; }
        public bool isFLon { get; set; }
        public LaserSight lSight { get; private set; }

        /// <summary>
        /// Screen-effect amounts that addDamage adds to; nothing in this class lowers them.
        /// </summary>
        public float visionBlur { get; set; }
        public float visionRed { get; set; }
        public float visionWave { get; set; }

        /// <summary>
        /// Starts true, so the first updateAll fills the weapon list, including for a player loaded
        /// from a string.
        /// </summary>
        public bool plzUpdateUrWpns { get; set; }

        public int score { get; set; }

        /// <summary>
        /// True until a shot attempt and true again after unshoot, so semi-automatic weapons fire
        /// once per press and the empty click plays once per press.
        /// </summary>
        private Boolean hasReleasedMouseButtonSinceLastShootingIncident = true;

        /// <summary>
        /// Leg and torso layers; updateAll keeps their position and rotation in step with the
        /// player.
        /// </summary>
        private DrawableAnimation helmat;
        private DrawableAnimation ylaosa;
        private Texture2D tahtays;
        private Animation moveAnim;
        /// <summary>
        /// Set by move and cleared at the end of updateAll, so it reflects movement requested since
        /// the previous update.
        /// </summary>
        private Boolean isMoving;

        private Inventory inventaario;

        public Player(Texture2D kuva)
            : base(kuva, Vector2.Zero)
        {
            // Collision half-size is 80% of the sprite centre; its X component is used as the
            // radius in both collision checks.
            this.cBoxCenter = this.center * 0.8f;
            // Index 4 matches full health under the addDamage formula: (100 - 1) / 20 = 4.
            this.damPic = Loaded.playerDamagePics[4];
            this.speed = 100;
            this.hp = 100;
            this.inventaario = new Inventory(105);
            this.weapons = new List<Weapon>();
            this.lSight = new LaserSight(this);
            this.moveAnim = Loaded.playerWalk;
            this.plzUpdateUrWpns = true;
            // Replaces the texture given to the base constructor with the head sprite.
            this.tekstuuri = Program.game.Content.Load<Texture2D>("sprites\\characters\\player\\walk\\ylaosa\\head");
            this.tahtays = Program.game.Content.Load<Texture2D>("sprites\\characters\\player\\walk\\ylaosa\\tahtaa");
            Animation helmaAnim = new Animation("sprites\\characters\\player\\walk\\helma", true, 150);
            Animation ylaosaAnim = new Animation("sprites\\characters\\player\\walk\\ylaosa\\juoksee", true, 100);
            // Both layers start at the base position; updateAll moves them to the player every
            // frame.
            this.helmat = new DrawableAnimation(helmaAnim, this.position);
            this.ylaosa = new DrawableAnimation(ylaosaAnim, this.position);
            this.isFLon = true;
        }

        public Player(String loadString)
            : this(Loaded.playertex)
        {
            // Expects the layout that toString writes: pieces[0] is the 'player' tag and is
            // ignored, followed by inventory text, hp, integer X and Y, and rotation, e.g.
            // 'player|...|75|120|340|1.57'. The inventory text must contain no '|' or every later
            // index shifts.
            String[] pieces = loadString.Split('|');
            this.inventaario = new Inventory(pieces[1]);
            this.hp = int.Parse(pieces[2]);
            this.setPos(new Vector2(int.Parse(pieces[3]), int.Parse(pieces[4])));
            // Invariant culture matches toString, so '1.57' parses the same whatever the machine's
            // decimal separator.
            this.rotation = float.Parse(pieces[5], CultureInfo.InvariantCulture.NumberFormat);
        }

        public String toString()
        {
            // Position is cast to int, so fractions are lost in a save and load round trip; X
            // 120.9 is written as 120.
            return "player|" + this.Inventaario.toString() + "|" + hp + "|" + (int)this.position.X + "|" +
                (int)this.position.Y + "|" + this.rotation.ToString(CultureInfo.InvariantCulture.NumberFormat);
        }

        /// <summary>
        /// Updates every aspect of player
        /// </summary>
        public void updateAll()
        {
            #region preUpdate
            if (this.plzUpdateUrWpns)
            {   this.weapons = this.inventaario.getWeapons();
                this.plzUpdateUrWpns = false;
            }
            // With an empty list the first check sets -1 and the second lifts it to 0, so an
            // in-range index alone does not mean a weapon exists.
            if (selectedWeapon >= this.weapons.Count)
                selectedWeapon = this.weapons.Count - 1;
            if (selectedWeapon < 0)
                selectedWeapon = 0;

            // Legs animate only while moving. The torso runs its animation unless aiming, when the
            // aiming texture replaces it, and standing still shows torso frame 3.
            if (isMoving)
            {
                helmat.updateFrame();
                if (isAiming == false)
                    ylaosa.updateFrame();
                else
                    ylaosa.SwitchImage(tahtays);
            }
            else
            {
                if (isAiming == false)
                    ylaosa.SwitchImage(ylaosa.animaatio.frame[3]);
                else
                    ylaosa.SwitchImage(tahtays);
            }
            // Brings both layers back in step with any rotate or move since the last update.
            helmat.rotation = rotation;
            helmat.setPos(position);
            ylaosa.rotation = rotation;
            ylaosa.setPos(position);



            // While walking unaimed the barrel swings with the torso animation: -|p - 0.5| + 0.25
            // is 0.25 at progress 0.5 and -0.25 at 0 or 1. Otherwise it jitters by a hundredth of
            // (NextDouble - 0.5).
            if (isMoving == true && !this.isAiming)
                gunBarrelDir = (float)(-Math.Abs(ylaosa.animaatio.getProgress() - 0.5) + 0.25);
            else
                gunBarrelDir = (float)(Runtime.noppa.NextDouble() - 0.5) * 0.01f;
            isMoving = false;

            // The muzzle sits 5 units out, or 10 when aiming, along rotation plus sway plus a
            // fixed 0.8 radian offset.
            float barrelLength = 5;
            if (this.isAiming)
                barrelLength = 10;
            gunBarrelPos = position + MathRoutines.getComponentsByRotation(rotation + gunBarrelDir + 0.8f) * barrelLength;
            #endregion preUpdate

            // Everything below indexes weapons, so stop here when the list is empty.
            if (hasWeapon() == false) return;
            this.weapons[selectedWeapon].checkReload();
            if (isAiming == true)
            {
                // The laser is switched on in the first aiming update and updated in later ones;
                // releasing aim switches it off.
                if (this.weapons[selectedWeapon].hasLaserSight)
                {
                    if (this.lSight.isOn())
                        this.lSight.update();
                    else
                        this.lSight.turnOn();
                }
            }
            else
                this.lSight.turnOff();
        }

        public void rotate(float kulma)
        {
            rotation += kulma;
            setPos(position);
        }

        /// <summary>
        /// dir is relative to the facing, so 0 moves forward. The step is speed times
        /// Runtime.elapsedTime, halved when aiming: 100 * 0.016 = 1.6 units, or 0.8 while aiming.
        /// Locked movement neither moves the player nor sets isMoving.
        /// </summary>
        public void move(Single dir)
        {
            if (this.isMovementLocked)
                return;
            isMoving = true;
            double speedMod = speed;
            if (this.isAiming) speedMod /= 2;
            this.Move(MathRoutines.getComponentsByRotation(rotation + dir) * (Single)speedMod * (Single)Runtime.elapsedTime);
        }

        







        /// <summary>
        /// The target is steered around a zombie first and then clipped against tiles, so the tile
        /// check has the final say. Afterwards the audio listener is placed at the player and faces
        /// along rotation, so positional sound follows them.
        /// </summary>
        public override void Move(Vector2 moveVec)
        {
            setPos(this.CheckBuildingCollision(this.CheckZombieCollision(position + moveVec)));
            Runtime.audioListener.Position = Routines.toV3(this.position);
            Runtime.audioListener.Forward = Routines.toV3(MathRoutines.getComponentsByRotation(rotation));
        }

        /// <summary>
        /// Only the zombie nearest the target is tested, against a radius of 0.9 times the sum of
        /// both cBoxCenter.X values. On contact the step is re-projected about the current position
        /// by differenssi, which offsets the zombie bearing by π/4: wantedDir 1.0 and thisDir 1.2
        /// give 1.0 + 0.785 - 1.2 = 0.585.
        /// </summary>
        private Vector2 CheckZombieCollision(Vector2 maali)
        {
            #region zombie
            Enemy nearestZombie = Runtime.getNearestZombie(maali);
            if (nearestZombie != null)
                if (MathRoutines.circleContainsPoint(maali, (this.cBoxCenter.X + nearestZombie.cBoxCenter.X) * 0.9f, nearestZombie.position))
                {
                    // wantedDir points from the player to the zombie; thisDir points from the
                    // target back to the player, opposite to the step.
                    float wantedDir = MathRoutines.getRotationByComponents(nearestZombie.position - position);
                    float thisDir = MathRoutines.getRotationByComponents(position - maali);

                    float differenssi;
                    if (thisDir >= wantedDir)
                        differenssi = wantedDir + 0.7853982f - thisDir;
                    else
                        differenssi = wantedDir - 0.7853982f - thisDir;

                    maali = MathRoutines.projectWithRotation(maali, position, differenssi);
                }
            #endregion zombie
            return maali;
        }

        /// <summary>
        /// Tests the four corners of a square of half-side cBoxCenter.X around the target against
        /// the tiles.
        /// </summary>
        private Vector2 CheckBuildingCollision(Vector2 maali)
        {
            #region building
            float rad = this.cBoxCenter.X;//less expensive
            Vector2 upl = new Vector2(maali.X - rad, maali.Y - rad);
            Vector2 upr = new Vector2(maali.X + rad, maali.Y - rad);
            Vector2 lwr = new Vector2(maali.X + rad, maali.Y + rad);
            Vector2 lwl = new Vector2(maali.X - rad, maali.Y + rad);

            Boolean uplPenet = Routines.PointIsPenetrable(upl);
            Boolean uprPenet = Routines.PointIsPenetrable(upr);
            Boolean lwrPenet = Routines.PointIsPenetrable(lwr);
            Boolean lwlPenet = Routines.PointIsPenetrable(lwl);

            if (uplPenet && uprPenet && lwrPenet && lwlPenet)// no collisions, moves on
                return maali;

            // A blocked pair on one side means a straight wall. A top or bottom pair keeps the old
            // Y, a left or right pair keeps the old X, and both together cancel the step. Any
            // three blocked corners include such a pair, so the code below only sees one blocked
            // corner or two opposite ones.
            if ((uplPenet == false && lwlPenet == false) || ((uprPenet == false && lwrPenet == false)
                || (uplPenet == false && uprPenet == false) || (lwrPenet == false && lwlPenet == false)))
            {// horizontal
                if ((uplPenet == false && uprPenet == false) || (lwlPenet == false && lwrPenet == false))
                    maali.Y = this.position.Y;
                if ((uplPenet == false && lwlPenet == false) || (uprPenet == false && lwrPenet == false))
                    maali.X = this.position.X;
                return maali;
            }

            // seinanAla is the origin of the blocked corner's tile (the int cast floors
            // non-negative coordinates), e.g. with tileSize 32 a corner at (70, 40) gives (64,
            // 32). If the corner's path crosses the tile's vertical edge facing the player, X is
            // kept; otherwise Y is kept. That is the right edge for left corners and the left edge
            // for right corners. A Vector2.Zero result counts as no crossing.
            Vector2 seinanAla;
            if (uplPenet == false)
            {
                seinanAla = new Vector2((int)(upl.X / Runtime.tileSize) * Runtime.tileSize, (int)(upl.Y / Runtime.tileSize) * Runtime.tileSize);
                if (MathRoutines.lineIntersection(this.position - this.cBoxCenter, upl,
                    new Vector2(seinanAla.X + Runtime.tileSize, seinanAla.Y), seinanAla + new Vector2(Runtime.tileSize, Runtime.tileSize)) != Vector2.Zero)
                    maali.X = this.position.X;
                else
                    maali.Y = this.position.Y;
            }
            if (uprPenet == false)
            {
                seinanAla = new Vector2((int)(upr.X / Runtime.tileSize) * Runtime.tileSize, (int)(upr.Y / Runtime.tileSize) * Runtime.tileSize);
                if (MathRoutines.lineIntersection(new Vector2(this.position.X + this.cBoxCenter.X, this.position.Y - this.cBoxCenter.Y), upr,
                    seinanAla, seinanAla + new Vector2(0, Runtime.tileSize)) != Vector2.Zero)
                    maali.X = this.position.X;
                else
                    maali.Y = this.position.Y;
            }
            if (lwrPenet == false)
            {
                seinanAla = new Vector2((int)(lwr.X / Runtime.tileSize) * Runtime.tileSize, (int)(lwr.Y / Runtime.tileSize) * Runtime.tileSize);
                if (MathRoutines.lineIntersection(this.position + this.cBoxCenter, lwr,
                    seinanAla, seinanAla + new Vector2(0, Runtime.tileSize)) != Vector2.Zero)
                    maali.X = this.position.X;
                else
                    maali.Y = this.position.Y;
            }
            if (lwlPenet == false)
            {
                seinanAla = new Vector2((int)(lwl.X / Runtime.tileSize) * Runtime.tileSize, (int)(lwl.Y / Runtime.tileSize) * Runtime.tileSize);
                if (MathRoutines.lineIntersection(new Vector2(this.position.X - this.cBoxCenter.X, this.position.Y + this.cBoxCenter.Y), lwl,
                    new Vector2(seinanAla.X + Runtime.tileSize, seinanAla.Y), seinanAla + new Vector2(Runtime.tileSize, Runtime.tileSize)) != Vector2.Zero)
                    maali.X = this.position.X;
                else
                    maali.Y = this.position.Y;
            }
            #endregion building
            return maali;
        }

        /// <summary>
        /// Order matters: the semi-automatic check reads the release flag before it is cleared. The
        /// flag is cleared on every attempt that gets past the reload guard, even a blocked one. An
        /// empty magazine clicks once per press and fires nothing.
        /// </summary>
        public void shoot()
        {
            Boolean canShoot = true;
            if (hasWeapon() == false)
                return;
            if (this.weapons[selectedWeapon].reloading == true)
                return;
            if (this.weapons[this.selectedWeapon].isEmpty())
            {
                if (this.hasReleasedMouseButtonSinceLastShootingIncident)
                    Runtime.soundBank.PlayCue("tyhja");
                canShoot = false;
            }
            if (this.weapons[selectedWeapon].isAutomatic == false && this.hasReleasedMouseButtonSinceLastShootingIncident == false)
                canShoot = false;
            this.hasReleasedMouseButtonSinceLastShootingIncident = false; // as argued in unshoot()
            // Fire-rate gate: with last_fired 10.0 and fireRate 0.2, nothing fires until
            // elapsedTotalTime exceeds 10.2.
            if (Runtime.elapsedTotalTime <= this.weapons[selectedWeapon].last_fired + this.weapons[selectedWeapon].fireRate)
                canShoot = false;

            if (canShoot)
            {
                this.weapons[selectedWeapon].last_fired = Runtime.elapsedTotalTime;
                this.weapons[selectedWeapon].Shoot(this.gunBarrelPos, rotation + gunBarrelDir);
                // Zombies in the 15 by 15 area whose bearing is within π/4 of the facing are
                // alerted; the test uses rotation without the barrel sway.
                List<Enemy> zs = Runtime.zGrid.GetZombiesByArea(this.position, 15, 15); // reveal nearby zombies
                foreach (Enemy z in zs)
                {
                    if (Math.Abs(MathRoutines.simplifyRotation(rotation - MathRoutines.getRotationByComponents(z.position - position)))
                        < 0.7853982f)
                        z.isShotTowards();
                }
            }
        }
        /// <summary>
        /// Must be called when the trigger is released, or a semi-automatic weapon stays blocked
        /// after one shot.
        /// </summary>
        public void unshoot()
        {
            this.hasReleasedMouseButtonSinceLastShootingIncident = true; // this will make shooting easier
        }

        public void reload()
        {
            if (this.hasWeapon() == false)
                return;
            if (this.weapons[selectedWeapon].reloading == true)
                return;
            // A full magazine, where shotsInThisMag equals shotsInMagazine, starts no reload.
            if (this.weapons[selectedWeapon].shotsInThisMag == this.weapons[selectedWeapon].shotsInMagazine)
                return;
            this.weapons[selectedWeapon].beginReload();
        }

        /// <summary>
        /// At either end the selection wraps only when loop is true: with three weapons at index 2,
        /// stepping forward stays at 2 or wraps to 0. The bounds read Runtime.player, so they match
        /// this object only when it is that player. A newly selected weapon that is mid-reload gets
        /// reload_started reset to now, which restarts its reload time.
        /// </summary>
        public void switchWeapon(Boolean backwards, Boolean loop)
        {
            if (this.hasWeapon() == false)
                return;
            if (backwards == false)
            {
                if (Runtime.player.selectedWeapon < Runtime.player.weapons.Count - 1)
                {
                    this.selectedWeapon++;
                    if (this.weapons[this.selectedWeapon].reloading == true)
                        this.weapons[this.selectedWeapon].reload_started = Runtime.elapsedTotalTime;// reloading interruption
                }
                else if (loop == true)
                {
                    this.selectedWeapon = 0;
                    if (this.weapons[this.selectedWeapon].reloading == true)
                        this.weapons[this.selectedWeapon].reload_started = Runtime.elapsedTotalTime;// reloading interruption
                }
            }
            else
            {
                if (Runtime.player.selectedWeapon > 0)
                {
                    this.selectedWeapon--;
                    if (this.weapons[this.selectedWeapon].reloading == true)
                        this.weapons[this.selectedWeapon].reload_started = Runtime.elapsedTotalTime;
                }
                else if (loop == true)
                {
                    this.selectedWeapon = this.weapons.Count - 1;
                    if (this.weapons[this.selectedWeapon].reloading == true)
                        this.weapons[this.selectedWeapon].reload_started = Runtime.elapsedTotalTime;
                }
            }
        }

        /// <summary>
        /// Has no hasWeapon guard, so callers must make sure weapons is not empty.
        /// </summary>
        public void checkReloadProcess()
        {
            this.weapons[this.selectedWeapon].checkReload();
        }

        public Inventory Inventaario
        {
            get { return inventaario; }
        }

        /// <summary>
        /// Effects scale with damage: 20 points add 10 to visionBlur and 0.2 to visionRed. Death is
        /// judged before clamping: survival ends with the current score, otherwise an error reports
        /// the death. hp is then held in -10..100, so a negative amount heals up to 100.
        /// </summary>
        public override void addDamage(int amount)
        {
            if (Runtime.godMode == true)
                return;
            hp -= amount;
            visionBlur += amount * 0.5f;
            visionRed += amount * 0.01f;
            if (hp <= 0)
            {
                if(Runtime.survival == true)
                    Runtime.runInstance(new Instances.EndSurvival(this.score));
                else
                    Routines.Error("You died!", true);
            }
            if (hp > 100)
                hp = 100;
            if (hp < -10)
                hp = -10;
            // Integer division gives five bands: hp 100 gives 99 / 20 = 4, hp 45 gives 2, and hp
            // 20 down to -10 give 0, because C# truncates -11 / 20 to 0.
            damPic = Loaded.playerDamagePics[(hp - 1) / 20];
        }

        /// <summary>
        /// Legs first, then torso, then the base character drawing.
        /// </summary>
        public override void Draw(Effect fx)
        {
            helmat.draw(fx, true);
            ylaosa.draw(fx, true);
            base.Draw(fx);
        }

        private Boolean hasWeapon()
        {
            if (this.weapons.Count == 0)
                return false;
            return true;
        }
    }
}
