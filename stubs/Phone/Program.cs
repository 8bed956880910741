// Part of the phone stand-in: the start, as the Android head's LoadApplication(new App()) would be.
using System;
using learnmgmt;

namespace Phone
{
    static class Program
    {
        static void Main()
        {
            var phone = Handset.Start(Environment.GetEnvironmentVariable("LEARNMGMT_SERVER"));
            new App();
            phone.RunUntilIdle();
            Console.Write(phone.Screen());
        }
    }
}
