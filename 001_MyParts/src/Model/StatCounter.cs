namespace MyParts.Model
{
    public class StatCounter
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public long Value { get; set; }
    }
}
