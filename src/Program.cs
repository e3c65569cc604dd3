/*
 * Runs a Telegram bot that answers fixed slash commands in each chat and lets the console operator
 * send free text to whoever wrote last. Main attaches the message handler, starts polling, reads a
 * caption, then loops forever. The handler and the loop share the static Name and id, so each
 * incoming message redirects where console lines go.
 */
using System;
using System.IO;
using Telegram.Bot;
using Telegram.Bot.Args;
using Telegram.Bot.Types;
using Telegram.Bot.Types.InputFiles;

namespace AutoMatic_Telegram_Bot
{
    class Program
    {
        /// <summary>
        /// Read from the working directory during type initialization; it must stay declared before
        /// bot, because static initializers run in textual order.
        /// </summary>
        public static String Token = File.ReadAllText("Token.tkn");
        public static String Name = null;
        public static String id = null;
        public static String caption = null;
        public static readonly TelegramBotClient bot = new TelegramBotClient(Token);
        static void Main(string[] args)
        {
            bot.OnMessage += Bot_OnMessage;
            bot.StartReceiving();
            Console.WriteLine("Enter Caption:");
            caption= Console.ReadLine();
            Console.WriteLine("Bot Started.");
            // Spins without pausing until a message sets id; after that, Console.ReadLine blocks
            // each pass.
            while (true)
            {
                if (id != null)
                {
                    Console.WriteLine("Enter Message To Send For'" + Name + "':");
                    // The caption is joined with no separator: caption "Hi " and input "there"
                    // send "Hi there". The send is not awaited.
                    bot.SendTextMessageAsync(new ChatId(id), caption + Console.ReadLine());
                }
            }
        }
        static void Bot_OnMessage(object sender, MessageEventArgs e)
        {
            // Overwritten on every message, so console text targets the most recent sender.
            Name = e.Message.Chat.Username;
            id = e.Message.Chat.Id.ToString();
            Console.WriteLine(e.Message.Chat.Username + "," + e.Message.Chat.Id + ":" + e.Message.Text);
            // Matching is exact and case-sensitive: "/howareyou" falls to default, as does a
            // message with null Text.
            switch (e.Message.Text)
            {
                case "/about":
                    bot.SendTextMessageAsync(e.Message.Chat.Id, "بات اتوماتیک نمونه سازنده:سامان نیکو تلگرام:09120000000 قدرت گرفته توسط بات فادر همینک بات خود را سفارش دهید.");
                    break;
                case "/start":
                    bot.SendTextMessageAsync(e.Message.Chat.Id, "Welcome To This Bot./about");
                    break;
                case "/hello":
                    bot.SendTextMessageAsync(e.Message.Chat.Id, "Hello!");
                    break;
                case "/HowAreyou":
                    bot.SendTextMessageAsync(e.Message.Chat.Id, "Fine.Thank You.");
                    break;
                case "/help":
                    bot.SendTextMessageAsync(e.Message.Chat.Id, "/start The Bot Again,/hello,/HowAreyou,/help,/info Get Your Information.");
                    break;
                case "/info":
                    // This local shadows the static id, which stays unchanged here.
                    var id = e.Message.Chat.Id.ToString();
                    var un = e.Message.Chat.Username;
                    var fn = e.Message.Chat.FirstName;
                    Console.WriteLine(e.Message.Chat.Username + " Used The Bot.");
                    bot.SendTextMessageAsync(e.Message.Chat.Id, "Your Id:'" + id + "',Your Username:'" + un + "',Your Name:'" + fn + "'");
                    break;
                default:
                    bot.SendTextMessageAsync(e.Message.Chat.Id, "/start The Bot Again,/hello,/HowAreyou,/help,/info Get Your Information.");
                    break;

            }
        }
    }
}
