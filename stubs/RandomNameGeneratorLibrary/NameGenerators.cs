// Replacement for the RandomNameGeneratorLibrary package (not served here): working random
// person and place names drawn from small lists.
using System;

namespace RandomNameGeneratorLibrary
{
    /// <summary>Shares one random source between the generators.</summary>
    public abstract class BaseNameGenerator
    {
        private static readonly Random SharedRandom = new Random();

        private readonly Random _random;

        protected BaseNameGenerator() : this(SharedRandom) { }

        protected BaseNameGenerator(Random random) { _random = random ?? SharedRandom; }

        protected string Pick(string[] list)
        {
            lock (_random) return list[_random.Next(list.Length)];
        }

        protected bool Coin()
        {
            lock (_random) return _random.Next(2) == 0;
        }
    }

    /// <summary>Random first and last names.</summary>
    public class PersonNameGenerator : BaseNameGenerator
    {
        /// <summary>
        /// Names come only from these short lists (40 male and 40 female first names, 50 last
        /// names), unlike the library, which draws from far longer lists.
        /// </summary>
        private static readonly string[] MaleFirstNames =
        {
            "James", "John", "Robert", "Michael", "William", "David", "Richard", "Joseph", "Thomas", "Charles",
            "Daniel", "Matthew", "Anthony", "Mark", "Steven", "Paul", "Andrew", "Joshua", "Kevin", "Brian",
            "George", "Edward", "Peter", "Samuel", "Benjamin", "Henry", "Jacob", "Nathan", "Aaron", "Simon",
            "Stephen", "Philip", "Timothy", "Luke", "Adam", "Jonathan", "Martin", "Frank", "Gregory", "Victor"
        };

        private static readonly string[] FemaleFirstNames =
        {
            "Mary", "Patricia", "Jennifer", "Linda", "Elizabeth", "Barbara", "Susan", "Jessica", "Sarah", "Karen",
            "Nancy", "Lisa", "Margaret", "Sandra", "Ashley", "Emily", "Donna", "Michelle", "Carol", "Amanda",
            "Melissa", "Deborah", "Rebecca", "Ruth", "Hannah", "Rachel", "Anna", "Lydia", "Martha", "Esther",
            "Naomi", "Julia", "Grace", "Laura", "Helen", "Alice", "Claire", "Rose", "Emma", "Sophie"
        };

        private static readonly string[] LastNames =
        {
            "Smith", "Johnson", "Williams", "Brown", "Jones", "Miller", "Davis", "Wilson", "Anderson", "Taylor",
            "Thomas", "Moore", "Martin", "Jackson", "Thompson", "White", "Harris", "Clark", "Lewis", "Robinson",
            "Walker", "Young", "Allen", "King", "Wright", "Scott", "Green", "Baker", "Adams", "Nelson",
            "Hill", "Campbell", "Mitchell", "Roberts", "Carter", "Phillips", "Evans", "Turner", "Parker", "Collins",
            "Edwards", "Stewart", "Morris", "Murphy", "Cook", "Rogers", "Morgan", "Cooper", "Peterson", "Reed"
        };

        public PersonNameGenerator() { }

        public PersonNameGenerator(Random random) : base(random) { }

        public string GenerateRandomMaleFirstName() => Pick(MaleFirstNames);

        public string GenerateRandomFemaleFirstName() => Pick(FemaleFirstNames);

        public string GenerateRandomFirstName() => Coin() ? GenerateRandomMaleFirstName() : GenerateRandomFemaleFirstName();

        public string GenerateRandomLastName() => Pick(LastNames);

        public string GenerateRandomMaleFirstAndLastName() => GenerateRandomMaleFirstName() + " " + GenerateRandomLastName();

        public string GenerateRandomFemaleFirstAndLastName() => GenerateRandomFemaleFirstName() + " " + GenerateRandomLastName();

        public string GenerateRandomFirstAndLastName() => GenerateRandomFirstName() + " " + GenerateRandomLastName();
    }

    /// <summary>Random place names, made of a first part and an ending.</summary>
    public class PlaceNameGenerator : BaseNameGenerator
    {
        private static readonly string[] Starts =
        {
            "Ash", "Oak", "Elm", "Maple", "Cedar", "Pine", "Willow", "Brook", "Stone", "River",
            "Green", "Fair", "Spring", "Silver", "North", "South", "East", "West", "High", "Clear",
            "Wood", "Rose", "Mill", "Bridge", "Lake", "Glen", "Red", "White", "Black", "Golden"
        };

        private static readonly string[] Endings =
        {
            "field", "wood", "ford", "ton", "ville", "dale", "bury", "view", "hill", "port",
            "brook", "haven", "mont", "side", "water", "gate", "land", "wick", "stead", "mouth"
        };

        public PlaceNameGenerator() { }

        public PlaceNameGenerator(Random random) : base(random) { }

        public string GenerateRandomPlaceName() => Pick(Starts) + Pick(Endings);
    }
}
