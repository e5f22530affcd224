/* Stand-in for the iOS store plug-in that AppStore reaches through DllImport("__Internal")
   (store services are not rebuilt here): purchases are never allowed, so the player is unpaid. */
int CanPurchase(void)
{
    return 0;
}

void BuySomething(const char *pid, const char *objName, const char *funName, const char *valName)
{
}

void RestoreBuy(void)
{
}
