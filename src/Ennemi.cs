/*
 * Moves an enemy each frame with one of three behaviours and turns it back whenever it leaves the
 * plate's radius. It reacts to collisions with walls, other enemies, the player and fireballs.
 * Fire and dash both multiply vitesse and are timed against Time.timeSinceLevelLoad, and when they
 * expire the speed recorded in Start is restored. Mourir only sets a flag, and Update destroys the
 * object on the next frame. A child named ReRot is turned in FixedUpdate toward the previous
 * physics step's position and kept level.
 */
using UnityEngine;

public class Ennemi : MonoBehaviour
{


    //--------------- FUNCTIONS THAT HANDLE REACTIONS TO COLLISIONS

    //Gestion Des Collisions
    //-----------------------------------------
    void OnCollisionEnter(Collision col)
    {

        // Objects whose name contains Bord and other enemies both make this enemy turn around. A
        // burning enemy also sets a non-burning one on fire, using the other's dureeFlamme as the
        // duration.
        if (col.gameObject.name.Contains("Bord") || col.gameObject.tag == "Ennemi")
        {
            DemiTour();

            Ennemi ennemi = col.gameObject.GetComponent<Ennemi>();
            if (ennemi != null)
            {
                if (ennemi.dureeFlamme != 0 && dureeFlamme == 0)
                {
                    sEnflammer(2.5f, ennemi.dureeFlamme);
                }
            }
        }

        if (col.gameObject.tag == "Player")
        {
            PlayerMouvement joueur = col.gameObject.GetComponent<PlayerMouvement>();
            if (joueur != null)
            {
                // A dashing player pushes the enemy away unharmed. Otherwise the player loses a
                // life and the enemy turns around.
                if (joueur.isDashing == true)
                {
                    DegageDansOppose(col.transform.position);
                }
                else
                {
                    joueur.LoseLife();
                    DemiTour();
                }
            }
        }


        BouleDeFeu boule = col.gameObject.GetComponent<BouleDeFeu>();
        if (boule != null)
        {
            // A fireball hit multiplies speed by 2.5 for 10 seconds, or adds 10 seconds if the
            // enemy is already burning.
            sEnflammer(2.5f, 10);
        }
    }



    //-----------------------------------------   MOVING

    public float vitesse = 1;//unit men seconde
    public bool limiteParAssiette = true;
    public GameObject lAssiette;
    /// <summary>
    /// The radius is measured on the XZ plane from lAssiette, or from the world origin when
    /// lAssiette is null.
    /// </summary>
    public float rayonAssiette = 3;//en unit     diametre de l'assiette = 6


    public possibleComportement comportementIA;
    //Gestion du deplacement et des demi-tours
    //-----------------------------------------
    private Vector3 mouvementVector = new Vector3(1, 0, 1);

    private Vector3 but = Vector3.zero;


    void Start()
    {
        // This is the baseline speed that sEteindre and finDash restore, which also discards any
        // other change to vitesse made in the meantime, such as the ones from AttaqueOgre.
        vitesseAuDepart = vitesse;

        InitialisiationPourRotationVisuel();
        MiseEnPlaceDeplacementInitialeAletoire();
        RechercheAleatoireBut();



    }

    void FixedUpdate()
    {
        //comme il y a un rigidbody, la modification de la rotation doit se faire dans le FixedUpdate
        MisAJourRotationVisuel();
    }


    void Update()
    {
        if (mort == false)
            QueFaisJe();
        else
            Meurt();
    }

    void QueFaisJe()
    {

        if (comportementIA == possibleComportement.Rectiligne)
        {
            DeplacementRectiligne();
        }

        if (comportementIA == possibleComportement.SuiviAleatoire)
        {
            DeplacementAleatoire();
        }

        if (comportementIA == possibleComportement.SuiviDuHeros)
        {
            PoursuiteHeros();
        }



        if (limiteParAssiette == true)
        {
            GestionBordDeLAssiette();
        }


        // A dureeFlamme of 0 means the enemy is not burning, and a flame ends once its total
        // duration has elapsed since it was lit.
        if (dureeFlamme != 0 && Time.timeSinceLevelLoad - tempsDepartFlamme > dureeFlamme)
        {
            sEteindre();
        }


        if (dureeDash != 0 && Time.timeSinceLevelLoad - tempsDepartDash > dureeDash)
        {
            finDash();
        }


    }
    void MisAJourRotationVisuel()
    {
        // It points reRot at the previous physics step's position and then drops any X or Z tilt
        // so only yaw remains.
        reRot.transform.LookAt(precedentePosition);
        if (reRot.transform.eulerAngles.x != 0 || reRot.transform.eulerAngles.z != 0)
        {
            reRot.transform.eulerAngles = new Vector3(0, reRot.transform.eulerAngles.y, 0);
        }

        precedentePosition = transform.position;

    }

    void DemiTour()
    {
        // Integer Range excludes the upper bound, so yaw changes by -190 to -151 degrees.
        this.transform.eulerAngles = this.transform.eulerAngles + new Vector3(0, Random.Range(-190, -150), 0);
    }

    void DegageDansOppose(Vector3 positionDegat)
    {
        Debug.Log("Argh! Je me meurs ! ");
        // The turn direction depends on which side of the hit point the enemy is along X.
        if (this.transform.position.x > positionDegat.x)
        {
            this.transform.eulerAngles = this.transform.eulerAngles + new Vector3(0, Random.Range(-40, -130), 0);
        }
        else
        {
            this.transform.eulerAngles = this.transform.eulerAngles + new Vector3(0, Random.Range(40, 130), 0);
        }
    }

    void GestionBordDeLAssiette()
    {
        Vector3 positionSansY = new Vector3(this.transform.position.x, 0, this.transform.position.z);// eleve le y afin de ne pas prendre en compte l'heugteur lors du calcul
        Vector3 assietteSansY;
        if (lAssiette != null)
        {
            assietteSansY = new Vector3(lAssiette.transform.position.x, 0, lAssiette.transform.position.z);    //il y a des fois ou les ennemis ne se voit pas attribeur une table au demarege :/
        }
        else
        {
            assietteSansY = new Vector3(0, 0, 0);
        }



        // This is tested every frame, so an enemy outside the radius turns again each frame until
        // it is back inside.
        if ((positionSansY - assietteSansY).magnitude > rayonAssiette)
        {
            DemiTour();
        }

    }

    void DeplacementRectiligne()
    {
        // Translate moves in local space, so turns from DemiTour change the direction of
        // straight-line movement.
        this.transform.Translate(mouvementVector.normalized * vitesse * Time.deltaTime);
    }

    void DeplacementAleatoire()
    {
        if (ButAtteint())
        {
            RechercheAleatoireBut();
        }

        GoBut();

    }

    void PoursuiteHeros()
    {
        but = GameObject.FindGameObjectWithTag("Player").transform.position;
        if (ButAtteint())
        {
            // Within 0.3 units of the player, the goal is mirrored through the world origin for
            // this frame.
            but *= -1;
        }

        GoBut();
    }

    bool ButAtteint(float rayon)
    {
        bool ButEstAtteint = false;

        Vector3 positionSansY = new Vector3(this.transform.position.x, 0, this.transform.position.z);
        Vector3 butSansY = new Vector3(but.x, 0, but.z);

        if ((positionSansY - butSansY).magnitude < rayon)
        {
            ButEstAtteint = true;
        }

        return ButEstAtteint;
    }

    bool ButAtteint()
    {
        return ButAtteint(0.3f);
    }

    void GoBut()
    {
        Vector3 positionSansY = new Vector3(this.transform.position.x, 0, this.transform.position.z);
        Vector3 butSansY = new Vector3(but.x, 0, but.z);

        Vector3 vectDir = butSansY - positionSansY;
        // It moves on the XZ plane only, at vitesse units per second, and leaves y unchanged.
        Vector3 deplacement = vectDir.normalized * vitesse;

        transform.position += deplacement * Time.deltaTime;
    }

    void RechercheBut()
    {
        //fonction inutile
    }

    void RechercheAleatoireBut()
    {
        float x = Random.Range(-100, 100);
        float z = Random.Range(-100, 100);
        Vector3 direction = new Vector3(x, 0, z);
        // For example, direction (30, 0, -40) normalizes to (0.6, 0, -0.8), and a drawn length of
        // 2.5 gives the goal (1.5, 0, -2).
        Vector3 nouveaubut = direction.normalized * (Random.Range(0, rayonAssiette * 100) / 100);
        but = nouveaubut;

        // It redraws recursively while the goal is within 1 unit of the enemy or exactly at the
        // centre.
        if (ButAtteint(1) || (but.x == 0 && but.z == 0))
        {
            RechercheAleatoireBut();
        }

    }

    void MiseEnPlaceDeplacementInitialeAletoire()
    {
        float x = Random.Range(-100, 100);
        float z = Random.Range(-100, 100);
        mouvementVector = new Vector3(x, 0, z);
    }

    void InitialisiationPourRotationVisuel()
    {
        foreach (Transform ob in gameObject.GetComponentsInChildren<Transform>())
        {
            if (ob.gameObject.name == "ReRot")
            {
                reRot = ob;
            }
        }
    }

    public void sEnflammer(float boost, float duree)
    {
        if (dureeFlamme == 0)
        {
            // Speed is boosted only when a non-burning enemy is lit, and further ignitions only
            // extend dureeFlamme.
            vitesse = vitesse * boost;
            tempsDepartFlamme = Time.timeSinceLevelLoad;
        }
        dureeFlamme += duree;
    }

    public void sEteindre()
    {
        vitesse = vitesseAuDepart;
        dureeFlamme = 0;
    }

    public void provoquerDash(float boost, float duree)
    {
        // A dash multiplies the current speed and replaces any running dash duration.
        vitesse = vitesse * boost;
        tempsDepartDash = Time.timeSinceLevelLoad;
        dureeDash = duree;
    }

    public void finDash()
    {
        vitesse = vitesseAuDepart;
        dureeDash = 0;
    }

    public void Mourir()
    {
        // Update calls Meurt on the next frame, which destroys the object.
        mort = true;
    }
    void Meurt()
    {
        Destroy(this.gameObject);
    }

    float vitesseAuDepart;

    public float dureeFlamme;
    float tempsDepartFlamme;
    float dureeDash;
    float tempsDepartDash;
    Transform reRot;
    Vector3 precedentePosition;

    bool mort = false;


}
