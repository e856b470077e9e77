namespace Script.Popup
{
    // A pet with its full detail, as PetDataHelper.AddPet(PetWrapper) takes it.
    public class PetWrapper
    {
        public int Id;
        public int PetId;
        public int exp;
        public int att;
        public int hp;
        public int hit;
        public int dex;
        public int speed;
        public int avoid;
    }
}
