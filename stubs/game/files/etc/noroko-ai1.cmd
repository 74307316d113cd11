; Stand-in for noroko's normal AI (ai1)
